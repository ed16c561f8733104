using System.Collections.Generic;

namespace JalriVo.LiveActions
{
    /// <summary>
    /// The end of a hand: what each player showed
    /// </summary>
    public class SummaryLive : ILiveAction
    {
        /// <summary>
        /// Every entry's seat must be taken at the start of the hand, or Verify throws.
        /// </summary>
        public List<SummaryPlayerInfoLive> SummaryPlayerInfos = new List<SummaryPlayerInfoLive>();
    }

    public class SummaryPlayerInfoLive
    {
        public int SeatNmb;

        /// <summary>
        /// Hole cards shown at the end, e.g. "AhKd"; null if not shown
        /// </summary>
        public string ShownCards;
    }
}
