namespace ZenreVex
{
    using Common;
    using DataModel;
    using Model;
    using Poker;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Accepts every player whatever the stat ranges, so a hand analyzed with this implementation
    /// is never dropped by a stat range filter.
    /// </summary>
    public class ActionHitsStatRangesAll : IActionHitsStatRanges
    {
        /// <summary>
        /// Always reports that the stat ranges are hit.
        /// </summary>
        /// <param name="nickname">Player nickname.</param>
        /// <param name="fliterStatRanges">Filter stat ranges.</param>
        /// <param name="room">Poker room.</param>
        /// <param name="gametypeOption">Gametype option.</param>
        /// <param name="psd">Player statistic data.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Hits(string nickname, List<FilterStatRange> fliterStatRanges, Rooms room, GameTypeOption gametypeOption, PlayerStatisticsData psd)
        {
            return true;
        }
    }
}
