using System;
using System.Windows;
using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    [Serializable]
    [Config]
    [AutoView]
    [ProtoContract]
    [ViewModel(typeof(ConfigDataViewGeneralViewModel))]
    public class ConfigDataViewGeneral : SingleFileObject<ConfigDataViewGeneral>, IHasDefault<ConfigDataViewGeneral>
    {
        public static ConfigDataViewGeneral I => Instance ?? (Instance = new ConfigDataViewGeneral().Load());
        private static ConfigDataViewGeneral Instance;

        /// <summary>
        /// IsRequired makes protobuf write the value even when it is 0 or false, so such values
        /// persist as saved.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public double MaxValueToDisplayOneDecimal;

        [ProtoMember(10)]
        public double BadgesSize { get; set; }
        /// <summary>
        /// Reads through I, so the first use loads the config file.
        /// </summary>
        public static double BagesSizeStatic => I.BadgesSize;

        [ProtoMember(3, IsRequired = true)]
        public bool Display99InsteadOf100;

        [ProtoMember(4)]
        public double OppsFontSize;

        [ProtoMember(5)]
        public string OppsForegroundBrush;

        [ProtoMember(6, IsRequired = true)]
        public int MaxOppsToShowOpps;

        [ProtoMember(7)]
        public bool IsOpportunitiesInScopes;

        [ProtoMember(8, IsRequired = true)]
        public double StatOpacityInCaseOfSmallSample;

        [ProtoMember(9, IsRequired = true)]
        public int MaxOppsToEnableStatOpacity;

        /// <summary>Nothing saved yet: the opportunities' text small and grey, badges of 16, a stat without data ("--")
        /// half seen; the text of a stat needs a font size above zero. The values are assumed.</summary>
        public ConfigDataViewGeneral Default()
        {
            return new ConfigDataViewGeneral { OppsFontSize = 9, OppsForegroundBrush = "#FF9E9E9E", BadgesSize = 16, StatOpacityInCaseOfSmallSample = 0.5 };
        }
    }
}
