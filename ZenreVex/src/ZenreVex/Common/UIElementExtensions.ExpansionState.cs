using System.Reflection;
using System.Windows;
using Common;
using ObteTia;

namespace ZenreVex.Common
{
    public static partial class UIElementExtensions
    {
        /// <summary>
        /// The expander opens as the settings' bool property says, and each opening or closing is kept there and saved.
        /// </summary>
        public static MaterialExpander SaveExpansionState<T>(this MaterialExpander expander, T config, string propertyName)
            where T : SingleFileObject<T>
        {
            // propertyName must name a public bool property of T, or this line or the next throws.
            PropertyInfo property = typeof(T).GetProperty(propertyName);
            expander.IsExpanded = (bool)property.GetValue(config);

            // Every opening or closing saves the whole settings file.
            void Keep(object sender, RoutedEventArgs e)
            {
                property.SetValue(config, expander.IsExpanded);
                config.Save();
            }

            expander.Expanded += Keep;
            expander.Collapsed += Keep;
            return expander;
        }
    }
}
