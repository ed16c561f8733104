/*
 * Builds limit hold'em blind amounts from the small and big bet sizes.
 */
using Common;
using ZenreVex.Common;

namespace ZenreVex.ParseAndProcess.Fluent
{
    public class LimitHoldemBlindsHelper
    {
        public static LimitHoldemBlinds GetBlinds(double bigBet, double smallBet)
        {
            // In limit hold'em the big blind equals the small bet, so BbAmount takes smallBet
            // directly.
            var result = new LimitHoldemBlinds
            {
                BigBetAmount = bigBet,
                BbAmount = smallBet,
            };

            // Known stakes get a fixed small blind that is not exactly half the small bet, for
            // example 0.05 gives 0.02 and 25 gives 10.
            if (smallBet.IsAlmostEqual(0.05))
            {
                result.SbAmount = 0.02;
            }
            else if (smallBet.IsAlmostEqual(0.25))
            {
                result.SbAmount = 0.1;
            }
            else if (smallBet.IsAlmostEqual(3))
            {
                result.SbAmount = 1;
            }
            else if (smallBet.IsAlmostEqual(5))
            {
                result.SbAmount = 2;
            }
            else if (smallBet.IsAlmostEqual(25))
            {
                result.SbAmount = 10;
            }
            else
            {
                // Any other stake falls back to half the small bet, so 2 gives 1 before
                // RoundDeviation is applied.
                result.SbAmount = (smallBet / 2).RoundDeviation();
            }

            return result;
        }
    }

    public class LimitHoldemBlinds
    {
        public double SbAmount;
        public double BbAmount;
        public double BigBetAmount;
    }
}
