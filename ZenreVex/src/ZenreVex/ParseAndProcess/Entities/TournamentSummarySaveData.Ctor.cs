namespace ZenreVex.ParseAndProcess.Entities
{
    public partial class TournamentSummarySaveData
    {
        /// <summary>
        /// Leaves ParseData and SummaryText null.
        /// </summary>
        public TournamentSummarySaveData()
        {
        }

        /// <summary>A parsed tournament summary with the text it was parsed from, to be saved.</summary>
        public TournamentSummarySaveData(TournamentSummaryParseData parseData, string summaryText)
        {
            // Both values are kept exactly as given, null included.
            ParseData = parseData;
            SummaryText = summaryText;
        }
    }
}
