/*
 * Decides whether a hand was a big win or a big loss by its size in big blinds. The sign of
 * AmountWon picks the side, and the pot counts as big beyond 5 big blinds in limit games or 20
 * otherwise.
 */
using System;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    public class BitPotPolicyByPotSize : IBigPotPolicy
    {
        public bool IsBigWin(ReportHandData reportHandData)
        {
            return reportHandData.AmountWon > 0 && 
                    IsBigPot(reportHandData);
        }

        public bool IsBigLoss(ReportHandData reportHandData)
        {
            return reportHandData.AmountWon < 0 && 
                    IsBigPot(reportHandData);
        }

        private bool IsBigPot(ReportHandData a)
        {
            // Taking the absolute value lets one threshold serve both wins and losses.
            double amount = Math.Abs(a.AmountWonInBb);
            if (a.IsLimit)
            {
                return amount > 5;
            }
            return amount > 20;
        }
    }
}
