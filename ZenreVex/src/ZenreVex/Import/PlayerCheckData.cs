/*
 * Collects one player's results for a hand: the raw amount won and one CheckFilterData per filter
 * id.
 */
using System.Collections.Generic;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
    public class PlayerCheckData
    {
        public NicknameRoom Player;
        public GameType GameType;
        public double AmountWon;
        public Dictionary<int, CheckFilterData> FilterDatas = new Dictionary<int, CheckFilterData>();

        /// <summary>
        /// A duplicate filter id throws.
        /// </summary>
        public void Add(int filterId, CheckFilterData data)
        {
            FilterDatas.Add(filterId, data);
        }
    }
}
