/*
 * Holds four on/off logging switches saved to a single file through SingleFileObject and reached
 * via the static I. The attributes on the class let it be shown and edited with
 * ConfigLogginViewModel.
 */
using System;
using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    [Serializable]
    [ProtoContract]
    [Config]
    [AutoView]
    [ViewModel(typeof(ConfigLogginViewModel))]
    public class ConfigLogging : SingleFileObject<ConfigLogging>
    {
        private static ConfigLogging instance;

        public static ConfigLogging I => instance ?? (instance = new ConfigLogging().Load());

        /// <summary>
        /// With IsRequired set, protobuf-net writes the flag even when it is false.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public bool EnableHudLogging;

        [ProtoMember(2, IsRequired = true)]
        public bool EnableAutoImportLogging;

        [ProtoMember(3, IsRequired = true)]
        public bool EnableDatabaseLogging;

        [ProtoMember(4, IsRequired = true)]
        public bool IsPokerMasterLoggingEnabled;
    }
}
