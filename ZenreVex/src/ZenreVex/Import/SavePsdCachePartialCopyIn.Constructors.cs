namespace ZenreVex.Import
{
    public partial class SavePsdCachePartialCopyIn
    {
        /// <summary>
        /// Saves players' statistics, each with its stat map, winnings summary and hands count.
        /// </summary>
        public SavePsdCachePartialCopyIn()
            : base("COPY player_pdi (nickname, room_id, pdi, pdi_map, winnings_summary, hands_count) FROM STDIN (FORMAT BINARY)")
        {
        }
    }
}
