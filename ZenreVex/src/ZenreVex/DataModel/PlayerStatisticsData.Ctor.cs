using System.Collections.Generic;

namespace ZenreVex.DataModel
{
    public partial class PlayerStatisticsData
    {
        /// <summary>
        /// A player with no hand yet: no stats of any game type, no winnings; the caches give each game type's stats
        /// with those of its subtypes (the player's own, and the hero's against the player).
        /// </summary>
        public PlayerStatisticsData()
        {
            GameTypeDatas = new Dictionary<int, GameTypeStatData>();
            HerosGameTypeDatas = new Dictionary<int, GameTypeStatData>();
            WinnningsSummary = new PlayerWinningsSummary();
            TournamentSummaries = new PlayerTournamentSummaries();
            // Both caches hold this object and read its dictionaries when they load. false sums
            // the player's own data; true sums the hero's data against the player.
            GameTypeStatDataCache = new GameTypeStatDataCache(this, false);
            HerosGameTypeStatDataCache = new GameTypeStatDataCache(this, true);
        }
    }
}
