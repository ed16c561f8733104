using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Common.CompositeEvents;
using ProtoBuf;

namespace Common
{
    /// <summary>Where the single-file objects (the settings) are kept.</summary>
    public static class SingleFileObject
    {
        /// <summary>The settings folder: %AppData%\CalsaLia\Config unless set otherwise.</summary>
        public static string Directory { get; set; } =
            System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CalsaLia", "Config");
    }

    /// <summary>
    /// A settings object kept whole in one file of its own, named after its type: in protobuf-net's format when the type is
    /// a [ProtoContract], else through the binary formatter ([Serializable]).
    /// Load gives the saved object (or, when nothing was saved or it cannot be read, the type's Default() where it has
    /// one, else this one);
    /// Save writes it and publishes SingletonChanged&lt;T&gt; with it.
    /// </summary>
    [Serializable]
    public abstract class SingleFileObject<T> : ICloneable<T> where T : SingleFileObject<T>
    {
        private static readonly bool isProtoContract = Attribute.IsDefined(typeof(T), typeof(ProtoContractAttribute), false);

        /// <summary>The file the object is kept in.</summary>
        public string Path => System.IO.Path.Combine(SingleFileObject.Directory, typeof(T).Name + ".cg");

        /// <summary>The saved object; the defaults when there is no saved file or it cannot be read.</summary>
        public virtual T Load()
        {
            var path = Path;
            if (!File.Exists(path)) return Unsaved();
            try
            {
                using (var stream = File.OpenRead(path))
                    return Read(stream) ?? Unsaved();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ProtoException ||
                                       ex is SerializationException || ex is InvalidCastException)
            {
                return Unsaved();
            }
        }

        private T Unsaved() => this is IHasDefault<T> hasDefault ? hasDefault.Default() : (T)this;

        /// <summary>Writes the object to its file (through a temporary file, so that a failed write keeps the old one)
        /// and tells the subscribers; false when the file cannot be written.</summary>
        public virtual bool Save()
        {
            var path = Path;
            var temp = path + ".tmp";
            try
            {
                System.IO.Directory.CreateDirectory(SingleFileObject.Directory);
                using (var stream = File.Create(temp))
                    Write(stream, (T)this);
                if (File.Exists(path))
                    File.Delete(path);
                File.Move(temp, path);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
            Workflow.EventAggregator.GetEvent<SingletonChanged<T>>().Publish((T)this);
            return true;
        }

        /// <summary>A deep copy of the object (what Save would write of it).</summary>
        public virtual T Clone()
        {
            if (isProtoContract)
                return Serializer.DeepClone((T)this);
            using (var stream = new MemoryStream())
            {
                Write(stream, (T)this);
                stream.Position = 0;
                return Read(stream);
            }
        }

        private static void Write(Stream stream, T value)
        {
            if (isProtoContract)
                Serializer.Serialize(stream, value);
            else
                new BinaryFormatter().Serialize(stream, value);
        }

        private static T Read(Stream stream)
        {
            return isProtoContract ? Serializer.Deserialize<T>(stream) : (T)new BinaryFormatter().Deserialize(stream);
        }
    }
}
