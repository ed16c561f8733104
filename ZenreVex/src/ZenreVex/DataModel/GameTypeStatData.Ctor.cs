using System.Collections.Generic;

namespace ZenreVex.DataModel
{
    public partial class GameTypeStatData
    {
        /// <summary>No hands and no filter's stats yet.</summary>
        public GameTypeStatData()
        {
            // Keyed by the filter's short id.
            FiltersData = new Dictionary<ushort, StatData>();
        }
    }
}
