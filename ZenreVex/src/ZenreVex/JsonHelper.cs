using Newtonsoft.Json;

namespace ZenreVex
{
    /// <summary>
    /// Settings and messages as JSON text, for the log
    /// </summary>
    public static class JsonHelper
    {
        public static string Serialize(object value)
        {
            // Reference loops are skipped instead of throwing, so objects that point back at their
            // owner still serialize.
            return JsonConvert.SerializeObject(value, Formatting.Indented,
                new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
        }
    }
}
