/*
 * The final pot is the sum of all investments minus the uncalled bet; for example, investments of
 * 30 and 50 with 20 uncalled give 60.
 */
using System.Linq;
namespace ZenreVex.Live
{
    public class SummaryDataLive
    {
        public double[] Investments { get; set; }

        public double[] BetAmounts { get; set; }

        public double UncalledBet { get; set; }

        public int UncalledBetSetNmb { get; set; }

        public double FinalPot => Investments.Sum() - UncalledBet;
    }
}
