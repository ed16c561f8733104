/*
 * Derives a small blind from a big blind. A few big blinds whose small blind is not half have
 * fixed values; for example, 5 gives 2 and 15 gives 10. Any other value gives half, so 10 gives 5.
 */
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    public class SmallBlindHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetLimitSmallBlind(double bigBlind, Rooms room)
        {
            if (bigBlind.IsAlmostEqual(15))
                return 10;
            if (bigBlind.IsAlmostEqual(5))
                return 2;
            if (bigBlind.IsAlmostEqual(3))
                return 1;
            if (bigBlind.IsAlmostEqual(0.05))
                return 0.02;
            if (bigBlind.IsAlmostEqual(0.25))
                return 0.1;
            return bigBlind/2;
        }
    }
}
