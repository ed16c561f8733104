/*
 * Opens a cash session from one hand: its start and end dates both take that hand's date, and its
 * winnings begin from that hand alone.
 */
using System.Collections.Generic;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    public partial class CashSession
    {
        /// <summary>A session that starts with one hand.</summary>
        public CashSession(ReportHandData firstHand)
        {
            DateStarts = firstHand.Date;
            DateEnds = firstHand.Date;
            HandDatas = new List<ReportHandData> { firstHand };
            WinningsData = new WinningsData(firstHand);
        }
    }
}
