/*
 * Holds the hand plot display settings as a protobuf contract, with one shared instance created
 * and loaded through the base class's Load on first access. The three font sizes all derive from
 * the single stored FontSize, and ToHandPlotOptions copies four of the flags into a
 * HandPlotOptions.
 */
namespace ZenreVex.DataView
{
    using global::Common;
    using ProtoBuf;

    [ProtoContract]
    public partial class ConfigHandPlot : SingleFileObject<ConfigHandPlot>
    {
        private static ConfigHandPlot _instance;

        /// <summary>
        /// Built and loaded on the first read, then the same object is returned every time, so all
        /// readers share its state.
        /// </summary>
        public static ConfigHandPlot I => _instance ?? (_instance = new ConfigHandPlot().Load());

        [ProtoMember(1, IsRequired = true)]
        public bool ShowStats { get; set; }

        [ProtoMember(2)]
        public bool HideNicknames { get; set; }

        [ProtoMember(3)]
        public int FontSize { get; set; }

        [ProtoMember(4)]
        public bool ShowActionInBb { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public bool ShowBetSizing { get; set; }

        [ProtoMember(6)]
        public bool HidePokerRoom { get; set; }

        public int GeneralFontSize => FontSize;

        /// <summary>
        /// With FontSize 12, SmallFontSize is 10 and BigFontSize is 14; no lower bound is applied,
        /// so FontSize 0 gives -2 here.
        /// </summary>
        public int SmallFontSize => FontSize - 2;

        public int BigFontSize => FontSize + 2;

        /// <summary>
        /// FontSize and HidePokerRoom are not carried over, and ShowActionInBb becomes
        /// AmountsInBigBlinds.
        /// </summary>
        public HandPlotOptions ToHandPlotOptions()
        {
            return new HandPlotOptions
            {
                AmountsInBigBlinds = ShowActionInBb,
                ShowStats = ShowStats,
                ShowBetSizings = ShowBetSizing,
                HideNicknames = HideNicknames
            };
        }
    }
}
