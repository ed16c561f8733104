/*
 * Decides whether the first player acts after the second preflop: a straddle poster wins,
 * otherwise the lower Position value.
 */
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
	public class StraddleHelper
	{
		public static bool ActsLastPreflop(bool hasStraddle, PlayerInHand firstPlayer, PlayerInHand secondPlayer)
		{
			if (!hasStraddle)
				return firstPlayer.Position < secondPlayer.Position;
			if (firstPlayer.PostedStraddle)
				return true;
			if (secondPlayer.PostedStraddle)
				return false;
			return firstPlayer.Position < secondPlayer.Position;
		}
	}
}
