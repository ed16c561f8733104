/*
 * Keeps running totals of winnings over a set of hands: money won, all-in EV, rake paid, the same
 * results in big blinds, and a hand count. Add(ReportHandData) folds in one hand, converting cash
 * amounts to this object's Currency. Add(WinningsData) merges in another total. Both change this
 * instance and return it, so calls can be chained. WinRate and EvWinRate derive per-100-hand rates
 * from the big-blind totals and the hand count.
 */
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class WinningsData
    {
        /// <summary>
        /// Money totals are in this object's Currency and AmountUnits; amounts from cash hands are
        /// scaled down by 100 when added.
        /// </summary>
        private double amountWon;
        private double allinEv;
        private double amountWonInBB;
        private double allInEvInBB;
        private double rakePaid;
        private int handsCount;
        private AmountUnits amountUnits;
        private Currencies currency;
        public double AmountWon
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return amountWon; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { amountWon = value; }
        }

        public double AllinEv
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return allinEv; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { allinEv = value; }
        }

        public double AmountWonInBB
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return amountWonInBB; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { amountWonInBB = value; }
        }

        public double AllInEvInBB
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return allInEvInBB; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { allInEvInBB = value; }
        }

        public double RakePaid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return rakePaid; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { rakePaid = value; }
        }

        public int HandsCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return handsCount; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { handsCount = value; }
        }

        public AmountUnits AmountUnits
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return amountUnits; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { amountUnits = value; }
        }

        public Currencies Currency
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return currency; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { currency = value; }
        }

        /// <summary>
        /// Winrate in bb/100 and rounded by 1 number after decimal
        /// </summary>
        public double WinRate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Guards against dividing by zero when no hands have been added.
                if (HandsCount <= 0)
                    return 0.0;

                // Example: 12.5 bb won over 250 hands gives 12.5 * 100 / 250 = 5.0 bb per 100
                // hands.
                return (AmountWonInBB*100/HandsCount).Rounded(1);
            }
        }

        /// <summary>
        /// All-in EV winrate in bb/100 and rounded by 1 number after decimal
        /// </summary>
        public double EvWinRate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (HandsCount <= 0)
                    return 0.0;

                // Uses the same formula as WinRate over the all-in EV total, so -4 bb of EV over
                // 400 hands gives -1.0.
                return (AllInEvInBB*100/HandsCount).Rounded(1);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WinningsData Add(ReportHandData reportHandData)
        {
            // For cash hands each amount is converted from the hand's currency and divided by
            // 100.0, so a converted value of 250 adds 2.5.
            if (!reportHandData.IsTourney)
            {
                AmountWon += reportHandData.AmountWon.ConvertCurrencies(reportHandData.Currency, Currency)/100.0;
                // All-in EV is the amount won plus the hand's AllInEvDiff, converted together as
                // one sum.
                AllinEv += (reportHandData.AmountWon + reportHandData.AllInEvDiff).ConvertCurrencies(reportHandData.Currency, Currency)/100.0;
                RakePaid += reportHandData.RakePaid.ConvertCurrencies(reportHandData.Currency, Currency)/100.0;
            }
            else
            {
                // Tournament hands are added without conversion or scaling, and their rake is not
                // counted.
                AmountWon += reportHandData.AmountWon;
                AllinEv += reportHandData.AmountWon + reportHandData.AllInEvDiff;
            }

            // Big-blind totals use the raw hand amounts for cash and tournament hands alike. The
            // double cast keeps fractions, so 150 won with a big blind of 100 adds 1.5 rather than
            // 1.
            AmountWonInBB += (double)reportHandData.AmountWon / reportHandData.BBAmount;
            AllInEvInBB += (double)(reportHandData.AmountWon + reportHandData.AllInEvDiff) / reportHandData.BBAmount;
            HandsCount++;

            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WinningsData Add(WinningsData data)
        {
            // Money totals in different units are combined only when both units are currencies, by
            // converting to this Currency; any other mix throws InvalidOperationException.
            if(data.AmountUnits != AmountUnits)
            {
                if (data.AmountUnits.IsCurrency() && AmountUnits.IsCurrency())
                {
                    AmountWon += data.AmountWon.ConvertCurrencies(data.Currency, Currency);
                    RakePaid += data.RakePaid.ConvertCurrencies(data.Currency, Currency);
                    AllinEv += data.AllinEv.ConvertCurrencies(data.Currency, Currency);
                }
                else
                {
                    throw new System.InvalidOperationException(string.Format("Trying to combine WinningsData in {0} with  {1}", this.AmountUnits, data.AmountUnits));
                }
            }
            else
            {
                // Totals in equal units are summed as they are.
                AmountWon += data.AmountWon;
                RakePaid += data.RakePaid;
                AllinEv += data.AllinEv;
            }

            // Big-blind totals and hand counts carry no units, so they are merged in every case
            // that does not throw.
            AmountWonInBB += data.AmountWonInBB;
            AllInEvInBB += data.AllInEvInBB;
            HandsCount += data.HandsCount;

            return this;
        }
    }
}
