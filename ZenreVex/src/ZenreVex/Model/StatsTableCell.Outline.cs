namespace ZenreVex.Model
{
    public partial class StatsTableCell
    {
        // The outlines of a cell (its border on each side), as the stats table editor names them in a cell's style constraints
        public const int OutlineLeftStyleProperty = 0;
        /// <summary>
        /// Left, top, right and bottom take 0 to 3 in that order, and no two sides share an index.
        /// </summary>
        public const int OutlineTopStyleProperty = 1;
        public const int OutlineRightStyleProperty = 2;
        public const int OutlineBottomStyleProperty = 3;

        /// <summary>No column or row of a stats table goes past it.</summary>
        public const int MaxColumnRowValue = short.MaxValue;
    }
}
