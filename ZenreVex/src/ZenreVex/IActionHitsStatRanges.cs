using System.Collections.Generic;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex
{
    /// <summary>Whether a player's statistics fall in the stat ranges an action in a filter asks for.</summary>
    public interface IActionHitsStatRanges
    {
        /// <param name="psd">The player's statistics; when null they are looked up by nickname and room.</param>
        bool Hits(string nickname, List<FilterStatRange> statRanges, Rooms room, GameTypeOption gameTypeOption, PlayerStatisticsData psd = null);
    }
}
