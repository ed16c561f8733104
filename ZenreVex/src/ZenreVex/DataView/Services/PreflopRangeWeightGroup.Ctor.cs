using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.DataModel;

namespace ZenreVex.DataView.Services
{
    public partial class PreflopRangeWeightGroup
    {
        /// <summary>A group of the cells whose count per combo, against the range's average, falls into the range given.</summary>
        public PreflopRangeWeightGroup(Range toAvgRatioRange)
        {
            _toAvgRatioRange = toAvgRatioRange;
            // Cells starts empty, so AverageHandsCount is 0/0 (NaN) until the first Add.
            Cells = new List<PreflopCellHandsCountInfo>();
        }
    }
}
