using System;
using System.IO;
using ProtoBuf;

namespace Common
{
    /// <summary>Saves objects to files and loads them back in protobuf-net's format.</summary>
    public class SaveLoadObjectProto
    {
        /// <summary>Writes the object to the file (through a temporary file, so that a failed write leaves the old one),
        /// creating its folder when needed.</summary>
        public void SaveObject<T>(string path, T obj)
        {
            var directory = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);
            var temp = path + ".tmp";
            using (var stream = File.Create(temp))
                Serializer.Serialize(stream, obj);
            if (File.Exists(path))
                File.Delete(path);
            File.Move(temp, path);
        }

        public T LoadObject<T>(string path)
        {
            using (var stream = File.OpenRead(path))
                return Serializer.Deserialize<T>(stream);
        }

        /// <summary>Saves the object; false when the file cannot be written.</summary>
        public bool TrySaveObject<T>(string path, T obj)
        {
            try
            {
                SaveObject(path, obj);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ProtoException)
            {
                return false;
            }
        }

        /// <summary>The object in the file; default(T) when there is no such file or it cannot be read.</summary>
        public T TryLoadObject<T>(string path)
        {
            try
            {
                return File.Exists(path) ? LoadObject<T>(path) : default(T);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ProtoException || ex is EndOfStreamException)
            {
                return default(T);
            }
        }
    }
}
