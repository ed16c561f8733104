/*
 * Keeps which parts of stat popups are visible or expanded, plus limits for grouping hands, loaded
 * once on first access through I.
 */
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    [System.Serializable]
    [ProtoBuf.ProtoContract]
    public class ConfigPopupsOnStats : SingleFileObject<ConfigPopupsOnStats>
    {
        private static ConfigPopupsOnStats _instance;

        /// <summary>
        /// IsRequired makes protobuf write the first three flags even when false; members 4 to 7
        /// lack it, so false values are omitted from the stored data.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired = true)]
        public bool IsDescriptionVisible { get; set; }
        [ProtoBuf.ProtoMember(2, IsRequired = true)]
        public bool IsPostflopDiagramExpanded { get; set; }
        [ProtoBuf.ProtoMember(3, IsRequired = true)]
        public bool IsPostflopHandsExpanded { get; set; }
        [ProtoBuf.ProtoMember(4)]
        public bool IsPreflopActionProfitDetailsExpanded { get; set; }
        [ProtoBuf.ProtoMember(5)]
        public bool IsPostflopActionProfitDetailsExpanded { get; set; }
        [ProtoBuf.ProtoMember(6)]
        public bool IsBoardsExpanded { get; set; }
        [ProtoBuf.ProtoMember(7)]
        public bool IsBetSizingsExpanded { get; set; }

        /// <summary>
        /// These three carry no ProtoMember attribute, so protobuf neither writes nor reads them.
        /// </summary>
        public int MinHandsCountToGroup;
        public int MaxHandsCountToGroup;
        public int HandsPerGroup;

        public static ConfigPopupsOnStats I => _instance ?? (_instance = new ConfigPopupsOnStats().Load());
    }
}
