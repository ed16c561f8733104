namespace ZenreVex.DataModel
{
    public partial class GameTypeStatDataCache
    {
        /// <param name="psd">the player whose game type datas are summed</param>
        /// <param name="sumHerosGameTypeData">the hero's datas against the player are summed, not the player's own</param>
        public GameTypeStatDataCache(PlayerStatisticsData psd, bool sumHerosGameTypeData)
        {
            _statsData = psd;
            _sumHerosGameTypeData = sumHerosGameTypeData;
        }

        /// <summary>The game type's stats with those of its subtypes added.</summary>
        public override GameTypeStatData LoadItem(int gameTypeId)
        {
            // Builds a new sum on every load. An id unknown to the config gives an empty
            // GameTypeStatData rather than null.
            return GetDefaultValue(gameTypeId);
        }
    }
}
