/*
 * Stores objects as indented JSON through one shared Json.NET serializer. The base class supplies
 * saving through a temporary file and the Try forms, while this class supplies stream reading and
 * writing and decides which exceptions count as format errors.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace Common
{
    /// <summary>Files in JSON (Json.NET), e.g. a player's color marker.</summary>
    public class SaveLoadObjectJson : SaveLoadObjectService
    {
        private static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            Formatting = Formatting.Indented,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        });

        protected override void Write<T>(Stream stream, T obj)
        {
            // UTF8Encoding(false) writes no byte-order mark.
            using (var writer = new StreamWriter(stream, new UTF8Encoding(false)))
                serializer.Serialize(writer, obj, typeof(T));
        }

        protected override T Read<T>(Stream stream)
        {
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            using (var jsonReader = new JsonTextReader(reader))
                return serializer.Deserialize<T>(jsonReader);
        }

        /// <summary>
        /// Json.NET failures count as format errors, so TryLoadObject returns default instead of
        /// throwing.
        /// </summary>
        protected override bool IsFormatError(Exception ex) => ex is JsonException;
    }
}
