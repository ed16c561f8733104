/*
 * Sums per-game-type statistics from a PlayerStatisticsData into one GameTypeStatData per site id.
 * The site id is turned into a game type, and that type's sample and the samples of all its
 * subtypes, walked recursively, are combined into a single accumulator. The _sumHerosGameTypeData
 * flag picks hero data or general data, and Psd must be set before any value is built.
 */
using Common;
using ZenreVex.Model;

namespace ZenreVex.DataModel
{
    public partial class GameTypeStatDataCache : KeyValueCache<int, GameTypeStatData>
    {
        /// <summary>
        /// When true, samples come from GetHerosGameTypeData instead of GetGameTypeData; being
        /// readonly, the choice is fixed once the cache is constructed.
        /// </summary>
        private readonly bool _sumHerosGameTypeData;
        private PlayerStatisticsData _statsData;
        
        public PlayerStatisticsData Psd
        {
            get { return _statsData; }
            set { _statsData = value; }
        }

        /// <summary>
        /// If FindGameType gives null, the result is a new, empty GameTypeStatData rather than
        /// null.
        /// </summary>
        private GameTypeStatData GetDefaultValue(int f9sSiteId)
        {
            return GetValueForGameType(null, ConfigGameTypes.I.FindGameType(f9sSiteId));
        }

        /// <summary>
        /// The same accumulator is passed down the recursion, so a type with subtypes A and B ends
        /// up holding its own sample plus A's and B's (and theirs); null samples are skipped.
        /// </summary>
        private GameTypeStatData GetValueForGameType(GameTypeStatData gameTypeStatData, GameTypeOption gameType)
        {
            if (gameTypeStatData == null)
            {
                gameTypeStatData = new GameTypeStatData();
            }
            
            if (gameType != null)
            {
                GameTypeStatData sample = _sumHerosGameTypeData
                    ? Psd.GetHerosGameTypeData(gameType.Id)
                    : Psd.GetGameTypeData(gameType.Id);

                if (sample != null)
                    gameTypeStatData.CombineWith(sample);

                foreach (var subType in ConfigGameTypes.I.GetSubtypes(gameType))
                {
                    GetValueForGameType(gameTypeStatData, subType);
                }
            }
            
            return gameTypeStatData;
        }
    }
}
