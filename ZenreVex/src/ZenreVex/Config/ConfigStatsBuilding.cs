/*
 * Statistics-building settings stored as a lazily loaded protobuf singleton, reached through I.
 */
using System;
using System.Runtime.CompilerServices;
using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    [ProtoContract]
    [AutoView]
    [Config]
    [ViewModel(typeof(ConfigStatsBuildingViewModel))]
    [Serializable]
    public class ConfigStatsBuilding : SingleFileObject<ConfigStatsBuilding>
    {
        private static ConfigStatsBuilding instance;

        public static ConfigStatsBuilding I
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return instance ?? (instance = new ConfigStatsBuilding().Load()); }
        }

        /// <summary>
        /// IsRequired makes protobuf-net write these fields even at false or zero. A saved 0 for
        /// the break length therefore reads back as 0 instead of the initializer's 30.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public bool AutoHeroIsFishOr1RegLeft;

        [ProtoMember(2, IsRequired = true)]
        public int MaxBreakDuringSessionMin = 30; // assumed: a break of more than half an hour ends a session

        [ProtoMember(3)]
        public bool ExcludePlayMoneyHandsFromStats;
    }
}
