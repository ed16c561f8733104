using System;

namespace ZenreVex.RangeResearch
{
    public partial class RangeReportResultHeader
    {
        /// <summary>For the deserializer.</summary>
        public RangeReportResultHeader()
        {
        }

        /// <summary>What was built for the report: how many players were looked through, found and loaded, hands processed, when.</summary>
        public RangeReportResultHeader(RangeReport report, int playersFound, int playersProcessed, int playersLoaded, int handsProcessed, DateTime dateBuilt)
        {
            // The report is stored by reference, so later changes to it also appear in this
            // header.
            Report = report;
            PlayersFound = playersFound;
            PlayersProcessed = playersProcessed;
            PlayersLoaded = playersLoaded;
            HandsProcessed = handsProcessed;
            DateBuilt = dateBuilt;
        }
    }
}
