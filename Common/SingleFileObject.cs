using System;
using System.IO;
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
    /// A settings object kept whole in one file of its own (protobuf-net format), named after its type.
    /// Load gives the saved object (or this one, holding the defaults, when nothing was saved);
    /// Save writes it and publishes SingletonChanged&lt;T&gt; with it.
    /// </summary>
    public abstract class SingleFileObject<T> : ICloneable<T> where T : SingleFileObject<T>
    {
        private static readonly SaveLoadObjectProto saveLoad = new SaveLoadObjectProto();

        /// <summary>The file the object is kept in.</summary>
        public string Path => System.IO.Path.Combine(SingleFileObject.Directory, typeof(T).Name + ".cg");

        /// <summary>The saved object; this one when there is no saved file or it cannot be read.</summary>
        public virtual T Load()
        {
            return saveLoad.TryLoadObject<T>(Path) ?? (T)this;
        }

        /// <summary>Writes the object to its file and tells the subscribers; false when the file cannot be written.</summary>
        public virtual bool Save()
        {
            if (!saveLoad.TrySaveObject(Path, (T)this))
                return false;
            Workflow.EventAggregator.GetEvent<SingletonChanged<T>>().Publish((T)this);
            return true;
        }

        /// <summary>A deep copy of the object (its protobuf members).</summary>
        public virtual T Clone()
        {
            return Serializer.DeepClone((T)this);
        }
    }
}
