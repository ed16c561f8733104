/*
 * Decides whether a tournament hand was a big win or a big loss. The sign of AmountWon picks the
 * side, and the pot counts as big beyond 20 big blinds or 30% of the starting stack.
 */
using ZenreVex.DataModel;
using System;

namespace ZenreVex.DataView
{
    public class BigPotPolicyTournaments : IBigPotPolicy
    {
        public bool IsBigWin(ReportHandData reportHandData)
        {
            return reportHandData.AmountWon > 0 && IsBigPot(reportHandData);
        }

        public bool IsBigLoss(ReportHandData reportHandData)
        {
            return reportHandData.AmountWon < 0 && IsBigPot(reportHandData);
        }

        private bool IsBigPot(ReportHandData reportHandData)
        {
            if (Math.Abs(reportHandData.AmountWonInBb) > 20)
            { 
                return true;
            }

            // Example: winning 450 from a 1500 stack gives exactly 0.3, which is not above the
            // limit, so the pot is not big.
            return reportHandData.AmountWon / (double) reportHandData.InitialStackSize > 0.3 ||
                   reportHandData.AmountWon / (double) reportHandData.InitialStackSize < -0.3;
        }
    }
}
