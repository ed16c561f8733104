namespace ZenreVex.Import
{
    public partial class SaveTournamentSummaryCopyIn
    {
        /// <summary>
        /// Saves tournament summaries with the import number given (0: their statistics are not built yet).
        /// </summary>
        public SaveTournamentSummaryCopyIn(int importNumber)
            : base("COPY tournament_summaries (data, last_import_nmb, tournament_id, room_id, summary) FROM STDIN (FORMAT BINARY)")
        {
            // Every row gets this number as last_import_nmb; 0 marks summaries whose statistics
            // are not built yet.
            _uploaderNickname = importNumber;
        }
    }
}
