using System;
using System.Collections.Generic;
using Common;
using ProtoBuf;

namespace ZenreVex
{
    /// <summary>
    /// The versions whose first start after an update has been handled, so that UpdateFirstRunner runs each
    /// version's handler once.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class ConfigUpdates : SingleFileObject<ConfigUpdates>
    {
        static ConfigUpdates sI;

        /// <summary>
        /// Loaded from its file on first access and then kept for the rest of the process.
        /// </summary>
        public static ConfigUpdates I => sI ?? (sI = new ConfigUpdates().Load());

        [ProtoMember(1)]
        public List<string> RunnedVersions = new List<string>();

        /// <summary>Whether the version's first start has been run: false until <see cref="OnRunned"/> records it.</summary>
        public bool IsRunned(string version) => RunnedVersions?.Contains(version) ?? false;

        /// <summary>Records that the version's first start has been run, and saves it.</summary>
        public void OnRunned(string version)
        {
            // RunnedVersions is a public field and may be null, so it is recreated before use.
            if (RunnedVersions == null)
                RunnedVersions = new List<string>();
            // A version is never added twice. Save still runs on every call.
            if (!RunnedVersions.Contains(version))
                RunnedVersions.Add(version);
            Save();
        }
    }
}
