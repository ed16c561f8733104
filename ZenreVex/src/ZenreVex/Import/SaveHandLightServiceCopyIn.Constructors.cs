namespace ZenreVex.Import
{
    public partial class SaveHandLightServiceCopyIn
    {
        /// <summary>
        /// Saves hand histories with the import number given (0: their statistics are not built yet).
        /// </summary>
        public SaveHandLightServiceCopyIn(int importNumber)
            : base("COPY handhistory (date_played, room_id, gamenumber, hh, last_import_nmb) FROM STDIN (FORMAT BINARY)")
        {
            // Goes into last_import_nmb of every row this saver writes.
            bundle = importNumber;
        }
    }
}
