using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public partial class ReportHandDataFilter
    {
        /// <summary>
        /// Hits all hands: any number of fish, blinds, players, table size, stack and session length, fish of any VPIP,
        /// no action chosen.
        /// </summary>
        public ReportHandDataFilter()
        {
            // Open ranges let a new filter hit every hand. HitsAllHands compares against a fresh
            // instance of exactly these defaults.
            FishCount = Range.ZeroToInf;
            BbAmount = Range.ZeroToInf;
            PlayersInHand = Range.ZeroToInf;
            TableSize = Range.ZeroToInf;
            InitialStacksize = Range.ZeroToInf;
            // Hits applies the VPIP check only while this range does not Overlaps ZeroTo100.
            MaxFishVpip = Range.ZeroTo100;
            CurrentSessionLengthMinutes = Range.ZeroToInf;
            ActionFilter = new ReportHandDataActionFilter();
        }
    }
}
