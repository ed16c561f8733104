namespace ZenreVex.DataModel
{
    public partial class BoardGroupStatData
    {
        /// <summary>The empty stat of the board group.</summary>
        public BoardGroupStatData(ushort boardGroupId)
        {
            // Counts and profit start at zero. Next hero actions stay null until requested.
            BoardGroupId = boardGroupId;
        }
    }
}
