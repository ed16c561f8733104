using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Common
{
    /// <summary>Saves objects to files and loads them back.</summary>
    public interface ISaveLoadObjectService
    {
        void SaveObject<T>(string path, T obj);

        T LoadObject<T>(string path);

        bool TrySaveObject<T>(string path, T obj);

        T TryLoadObject<T>(string path);
    }

    /// <summary>The common part of the file formats: writing through a temporary file and the Try forms.</summary>
    public abstract class SaveLoadObjectService : ISaveLoadObjectService
    {
        protected abstract void Write<T>(Stream stream, T obj);

        protected abstract T Read<T>(Stream stream);

        protected abstract bool IsFormatError(Exception ex);

        /// <summary>Writes the object to the file (through a temporary file, so that a failed write leaves the old one),
        /// creating its folder when needed.</summary>
        public void SaveObject<T>(string path, T obj)
        {
            var directory = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);
            var temp = path + ".tmp";
            using (var stream = File.Create(temp))
                Write(stream, obj);
            if (File.Exists(path))
                File.Delete(path);
            File.Move(temp, path);
        }

        public T LoadObject<T>(string path)
        {
            using (var stream = File.OpenRead(path))
                return Read<T>(stream);
        }

        /// <summary>Saves the object; false when the file cannot be written.</summary>
        public bool TrySaveObject<T>(string path, T obj)
        {
            try
            {
                SaveObject(path, obj);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || IsFormatError(ex))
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
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || IsFormatError(ex))
            {
                return default(T);
            }
        }
    }

    /// <summary>Files in protobuf-net's format (through the type model given, else the default one).</summary>
    public class SaveLoadObjectProto : SaveLoadObjectService
    {
        private readonly RuntimeTypeModel model;

        public SaveLoadObjectProto(RuntimeTypeModel model = null)
        {
            this.model = model ?? RuntimeTypeModel.Default;
        }

        protected override void Write<T>(Stream stream, T obj) => model.Serialize(stream, obj);

        protected override T Read<T>(Stream stream) => (T)model.Deserialize(stream, null, typeof(T));

        protected override bool IsFormatError(Exception ex) => ex is ProtoException || ex is EndOfStreamException || ex is InvalidOperationException;
    }

    /// <summary>Files in XML (XmlSerializer), the format of the older versions' settings.</summary>
    public class SaveLoadObjectXML : SaveLoadObjectService
    {
        protected override void Write<T>(Stream stream, T obj) => new XmlSerializer(typeof(T)).Serialize(stream, obj);

        protected override T Read<T>(Stream stream) => (T)new XmlSerializer(typeof(T)).Deserialize(stream);

        protected override bool IsFormatError(Exception ex) => ex is InvalidOperationException || ex is XmlException;
    }
}
