using System.Globalization;
using System.Reflection;
using System.Resources;

namespace Common
{
    /// <summary>Reads the strings of a resource class (a .resx designer class such as Properties.Common) by name.</summary>
    public static class PropertiesHelper<TResources>
    {
        private const BindingFlags StaticMembers = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;

        /// <summary>The string named so, in the resources' current culture; null when there is none.</summary>
        public static string FindValue(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var property = typeof(TResources).GetProperty(name, StaticMembers);
            if (property != null && property.PropertyType == typeof(string))
                return (string)property.GetValue(null);
            var manager = typeof(TResources).GetProperty("ResourceManager", StaticMembers)?.GetValue(null) as ResourceManager;
            var culture = typeof(TResources).GetProperty("Culture", StaticMembers)?.GetValue(null) as CultureInfo;
            return manager?.GetString(name, culture);
        }

        /// <summary>The string named so; the name itself when the resources have no such string.</summary>
        public static string GetValue(string name)
        {
            return FindValue(name) ?? name;
        }
    }
}
