using Newtonsoft.Json;

namespace Common
{
    public static class JsonExtensions
    {
        /// <summary>The object as indented JSON (for logs and error reports).</summary>
        public static string ToJson(this object value)
        {
            return JsonConvert.SerializeObject(value, Formatting.Indented);
        }
    }
}
