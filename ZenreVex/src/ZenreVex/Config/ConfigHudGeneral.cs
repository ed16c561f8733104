/*
 * Holds the general HUD layout and behaviour settings as one lazily loaded shared instance, with
 * no Default method of its own. The gap, scaling and hide options are stored through protobuf; the
 * two constants are fixed in code.
 */
using System;
using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    [Serializable]
    [Config, ViewModel(typeof(ConfigHudGeneralViewModel))]
    [ProtoContract]
    public class ConfigHudGeneral : SingleFileObject<ConfigHudGeneral>
    {
        private static ConfigHudGeneral sI;

        public static ConfigHudGeneral I => sI ?? (sI = new ConfigHudGeneral().Load());

        /// <summary>
        /// Constants carry no ProtoMember, so they are never stored and cannot be changed by the
        /// user.
        /// </summary>
        public const double MinGapBetweenStatsY = 3;
        /// <summary>
        /// 8000 ms keeps showdown cards on screen for eight seconds.
        /// </summary>
        public const int ShowdownCardsDisplayIntervalMs = 8000;

        /// <summary>
        /// IsRequired fields are written even at their default 0 or false, while fields without it,
        /// such as IsHudLocked, are left out when false and read back as false.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public double HudAreaGapX;
        [ProtoMember(2, IsRequired = true)]
        public double HudAreaGapY;
        [ProtoMember(3, IsRequired = true)]
        public bool HideHudIfFolded;
        [ProtoMember(4)]
        public bool IsHudLocked;
        [ProtoMember(5)]
        public bool CustomGapBetweenStats;
        [ProtoMember(6, IsRequired = true)]
        public double GapBetweenStatsX;
        [ProtoMember(7, IsRequired = true)]
        public double GapBetweenStatsY;
        [ProtoMember(8, IsRequired = true)]
        public bool HideHudIfHeroFolded;
        [ProtoMember(9, IsRequired = true)]
        public bool EnableHudScaling;
        [ProtoMember(10)]
        public bool UpdateOnTheFly;
        [ProtoMember(11)]
        public bool EnableHudBasedOnConvertedHh;
        [ProtoMember(12)]
        public bool UpdateHudOnlyOnHerosAction;
        [ProtoMember(13, IsRequired = true)]
        public double MinHudScaleRatio;
        [ProtoMember(14, IsRequired = true)]
        public bool ShowLastShowdown;
        [ProtoMember(15)]
        public bool DisablePopups;
    }
}
