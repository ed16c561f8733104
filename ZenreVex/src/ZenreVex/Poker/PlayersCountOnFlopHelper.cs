/*
 * Sorts a player count into a PlayersCountOnFlop bucket.
 */
using ZenreVex.Common;
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.Poker
{
    public static class PlayersCountOnFlopHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PlayersCountOnFlop ToPlayersCountOnFlop(this int playersCount)
        {
			switch (playersCount)
			{
				case 0: return PlayersCountOnFlop.None;
		        // One player falls through to the same bucket as two.
		        case 1:
                case 2: return PlayersCountOnFlop.Two; 
				case 3: return PlayersCountOnFlop.Three; 
				case var _ when playersCount > 3: return PlayersCountOnFlop.FourOrMore;
                // Cases 0 to 3 and every count above 3 are handled, so only negative counts get
                // here; -1 throws InvalidOperationException.
                default: throw new InvalidOperationException($"playersCount on street can't be {playersCount}");
			}
		}

    }
}
