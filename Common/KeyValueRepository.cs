using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace Common
{
    /// <summary>
    /// Items kept by key, each in a file of its own (JSON) in a folder named after the repository, under the settings
    /// folder, unless the repository names its own folder and extension. KeyConverter takes an item's key (by default its
    /// one field or property of type TKey); ToStringConverter makes the key into the file name (by default its text).
    /// </summary>
    public class KeyValueRepository<TKey, TValue> where TValue : class
    {
        public KeyValueRepository()
        {
            KeyConverter = DefaultKeyConverter();
            ToStringConverter = key => key.ToString();
        }

        public Func<TValue, TKey> KeyConverter { get; set; }

        public Func<TKey, string> ToStringConverter { get; set; }

        /// <summary>The items loaded or saved, by key.</summary>
        public Dictionary<TKey, TValue> Values { get; } = new Dictionary<TKey, TValue>();

        /// <summary>The repository's folder.</summary>
        public virtual string Directory => Path.Combine(SingleFileObject.Directory, GetType().Name);

        /// <summary>The extension of the items' files.</summary>
        protected virtual string Extension => ".json";

        /// <summary>Reads every item of the folder (an unreadable file is skipped and logged).</summary>
        public void LoadAll()
        {
            lock (Values)
            {
                Values.Clear();
                if (!System.IO.Directory.Exists(Directory)) return;
                foreach (var file in System.IO.Directory.GetFiles(Directory, "*" + Extension))
                {
                    try
                    {
                        var item = JsonConvert.DeserializeObject<TValue>(File.ReadAllText(file));
                        if (item != null)
                            Values[KeyConverter(item)] = item;
                    }
                    catch (Exception ex) when (ex is IOException || ex is JsonException || ex is UnauthorizedAccessException)
                    {
                        Logger.Main.LogExceptionUnique("in KeyValueRepository.LoadAll " + file, ex);
                    }
                }
            }
        }

        /// <summary>The item of the key; null when there is none.</summary>
        public TValue Get(TKey key)
        {
            lock (Values)
                return key != null && Values.TryGetValue(key, out var item) ? item : null;
        }

        /// <summary>Keeps the item under its key and writes its file.</summary>
        public void Save(TValue item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            var key = KeyConverter(item);
            lock (Values)
            {
                Values[key] = item;
                System.IO.Directory.CreateDirectory(Directory);
                File.WriteAllText(GetPath(key), JsonConvert.SerializeObject(item));
            }
        }

        private string GetPath(TKey key)
        {
            return Path.Combine(Directory, FileHelper.ReplaceRestrictedCharsInFileName(ToStringConverter(key)) + Extension);
        }

        private static Func<TValue, TKey> DefaultKeyConverter()
        {
            const BindingFlags instance = BindingFlags.Public | BindingFlags.Instance;
            var members = typeof(TValue).GetFields(instance).Where(f => f.FieldType == typeof(TKey)).OfType<MemberInfo>()
                .Concat(typeof(TValue).GetProperties(instance).Where(p => p.PropertyType == typeof(TKey) && p.GetIndexParameters().Length == 0))
                .ToList();
            if (members.Count != 1)
                return item => throw new InvalidOperationException(
                    $"{typeof(TValue).Name} has no single member of type {typeof(TKey).Name}: set the repository's KeyConverter.");
            var member = members[0];
            return member is FieldInfo field
                ? (Func<TValue, TKey>)(item => (TKey)field.GetValue(item))
                : item => (TKey)((PropertyInfo)member).GetValue(item);
        }
    }
}
