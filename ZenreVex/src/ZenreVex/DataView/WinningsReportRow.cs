using System.Collections.Generic;
using Common;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One report row: a category title, its totals, and the hands counted in them.
    /// </summary>
    public class WinningsReportRow
    {
        private object title;
        private WinningsData winningsData;
        private List<ReportHandData> reportHandDatas;

        /// <summary>
        /// Info about row category (positions, cards count, etc)
        /// </summary>
        public object Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// Row totals for the valid hands, that are participants of this row
        /// </summary>
        public WinningsData WinningsData
        {
            get { return winningsData; }
            set { winningsData = value; }
        }

        /// <summary>
        /// Not initialized here, so it stays null until a caller assigns a list.
        /// </summary>
        public List<ReportHandData> ReportHandDatas
        {
            get { return reportHandDatas; }
            set { reportHandDatas = value; }
        }
    }
}
