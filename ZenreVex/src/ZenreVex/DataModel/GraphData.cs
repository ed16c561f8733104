/*
 * Holds winnings totals for a results graph. WinGraphVector is a value type that builds up by
 * adding one ReportHandData at a time, which splits each hand into showdown or non-showdown and
 * tracks an all-in EV line, both in main currency and in big blinds. Vectors for different
 * stretches can be added together or subtracted. The Max/Min helpers pick only the series that
 * WinGraphOptions shows and convert them to the chosen AmountUnits for axis scaling.
 * GraphIntervalData keeps the same figures as integers for one Date.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataView;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Integer totals for one date, with each money figure given both as an amount and in big
    /// blinds.
    /// </summary>
    public class GraphIntervalData
    {
        public DateTime Date;

        public int HandsCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get; [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        public int AmountWon
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get; [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        public int AmountWonWithoutSD
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get; [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        public int AmountWonOnSD
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get; [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        public int AllInEv
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get; [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        public int AmountWonInBB
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get; [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        public int AmountWonWithoutSDInBB
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get; [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        public int AmountWonOnSDInBB
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get; [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        public int AllInEvInBB
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get; [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
    }

    /// <summary>
    /// Because this is a struct, every operator returns a new value, and the caller's vectors are
    /// left unchanged.
    /// </summary>
    public struct WinGraphVector : IEquatable<WinGraphVector>
    {
        /// <summary>
        /// The span this vector covers. Subtraction uses it to scale HandsCount in proportion.
        /// </summary>
        public TimeSpan Period;
        public int HandsCount;
        public double AmountWon;
        public double AmountWonAtSD;
        public double AmountWonWithoutSD;
        /// <summary>
        /// Net won plus each hand's all-in EV difference, so it tracks what would have been won at
        /// equity.
        /// </summary>
        public double AllinEV;
        public double AmountWonInBB;
        public double AmountWonAtSDInBB;
        public double AmountWonWithoutSDInBB;
        public double AllinEVInBB;
        /// <summary>
        /// Only the vector-to-vector operators change this. Adding a hand copies it unchanged.
        /// </summary>
        public TimeSpan TimePlayed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Shows only the hand count and the amount won, for example "3; 12.5;".
            return $"{HandsCount}; {AmountWon};";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WinGraphVector operator +(WinGraphVector vector, ReportHandData data)
        {
            // The main-currency figure feeds AmountWon and AllinEV. The big-blind figure uses the
            // hand's raw amount, because AmountWon and BBAmount share the hand's own currency. For
            // example, 200 won at a BBAmount of 50 gives 4 BB. Since the dividend is cast to
            // double, a zero BBAmount gives infinity or NaN rather than an exception.
            var currentAmount = data.AmountWon.InMainCurrency(data.Currency);
            var currentInBB = (double) data.AmountWon / data.BBAmount;
            // Period and TimePlayed are copied as they are, so adding hands does not move the time
            // axis.
            var result = new WinGraphVector
            {
                HandsCount = vector.HandsCount + 1,
                AmountWon = vector.AmountWon + currentAmount,
                AmountWonInBB = vector.AmountWonInBB + currentInBB,
                AmountWonAtSD = vector.AmountWonAtSD,
                AmountWonAtSDInBB = vector.AmountWonAtSDInBB,
                AmountWonWithoutSD = vector.AmountWonWithoutSD,
                AmountWonWithoutSDInBB = vector.AmountWonWithoutSDInBB,
                Period = vector.Period,
                TimePlayed = vector.TimePlayed
            };

            // The EV line gets the real result plus the EV difference. For example, a win of 100
            // with AllInEvDiff of -40 adds 60.
            result.AllinEV = vector.AllinEV + currentAmount + data.AllInEvDiff.InMainCurrency(data.Currency);
            result.AllinEVInBB = vector.AllinEVInBB + currentInBB + (double)data.AllInEvDiff / data.BBAmount;

            // Each hand goes to exactly one of the two split series. So, across hand additions,
            // AmountWonAtSD plus AmountWonWithoutSD grows by the same amount as AmountWon.
            if (data.WentToSd)
            {
                result.AmountWonAtSD += currentAmount;
                result.AmountWonAtSDInBB += currentInBB;
            }
            else
            {
                result.AmountWonWithoutSD += currentAmount;
                result.AmountWonWithoutSDInBB += currentInBB;
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WinGraphVector operator +(WinGraphVector vector1, WinGraphVector vector2)
        {
            var result = new WinGraphVector
            {
                Period = vector1.Period + vector2.Period,
                HandsCount = vector1.HandsCount + vector2.HandsCount,
                AmountWon = vector1.AmountWon + vector2.AmountWon,
                AmountWonAtSD = vector1.AmountWonAtSD + vector2.AmountWonAtSD,
                AmountWonWithoutSD = vector1.AmountWonWithoutSD + vector2.AmountWonWithoutSD,
                AllinEV = vector1.AllinEV + vector2.AllinEV ,

                AmountWonInBB = vector1.AmountWonInBB + vector2.AmountWonInBB,
                AmountWonAtSDInBB = vector1.AmountWonAtSDInBB + vector2.AmountWonAtSDInBB,
                AmountWonWithoutSDInBB = vector1.AmountWonWithoutSDInBB + vector2.AmountWonWithoutSDInBB,
                AllinEVInBB = vector1.AllinEVInBB + vector2.AllinEVInBB,

                TimePlayed = vector1.TimePlayed + vector2.TimePlayed
            };
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WinGraphVector operator -(WinGraphVector vector1, WinGraphVector vector2)
        {
            // Equal periods are allowed and give a zero Period. Only a larger subtrahend throws.
            if (vector1.Period < vector2.Period)
                throw new InvalidOperationException($"{nameof(WinGraphVector)} can't has negative {nameof(vector1.Period)}");

            // HandsCount is not subtracted. It is estimated from the share of the period that
            // remains, and vector2.HandsCount is ignored. For example, 10 hands over 60 minutes
            // minus 15 minutes gives 10 × 45/60 = 7.5, which Math.Round turns into 8 (it rounds to
            // even). A single hand stays 1.
            return new WinGraphVector
            {
                Period = vector1.Period - vector2.Period,
                HandsCount = vector1.HandsCount == 1 ? 1 : (int)Math.Round(vector1.HandsCount * (vector1.Period - vector2.Period).Divide(vector1.Period)),
                AmountWon = vector1.AmountWon - vector2.AmountWon,
                AmountWonAtSD = vector1.AmountWonAtSD - vector2.AmountWonAtSD,
                AmountWonWithoutSD = vector1.AmountWonWithoutSD - vector2.AmountWonWithoutSD,
                AllinEV = vector1.AllinEV - vector2.AllinEV,

                AmountWonInBB = vector1.AmountWonInBB - vector2.AmountWonInBB,
                AmountWonAtSDInBB = vector1.AmountWonAtSDInBB - vector2.AmountWonAtSDInBB,
                AmountWonWithoutSDInBB = vector1.AmountWonWithoutSDInBB - vector2.AmountWonWithoutSDInBB,
                AllinEVInBB = vector1.AllinEVInBB - vector2.AllinEVInBB,

                TimePlayed = vector1.TimePlayed - vector2.TimePlayed
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(WinGraphVector other)
        {
            // The double totals are compared with IsAlmostEqual, so accumulated rounding does not
            // break equality. Period, HandsCount and TimePlayed must match exactly.
            return Period.Equals(other.Period)
                && AmountWon.IsAlmostEqual(other.AmountWon)
                && AmountWonAtSD.IsAlmostEqual(other.AmountWonAtSD)
                && AmountWonWithoutSD.IsAlmostEqual(other.AmountWonWithoutSD)
                && AllinEV.IsAlmostEqual(other.AllinEV)
                && AmountWonInBB.IsAlmostEqual(other.AmountWonInBB)
                && AmountWonAtSDInBB.IsAlmostEqual(other.AmountWonAtSDInBB)
                && AmountWonWithoutSDInBB.IsAlmostEqual(other.AmountWonWithoutSDInBB)
                && AllinEVInBB.IsAlmostEqual(other.AllinEVInBB)
                && HandsCount.Equals(other.HandsCount)
                && TimePlayed.Equals(other.TimePlayed);
        }

        /// <summary>
        /// Chip and BigBlind return the stored sums as they are. Any other unit converts the
        /// main-currency total and then divides by 100, so a converted 12345 comes back as 123.45.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double AmountWonInUnits(AmountUnits units)
        {
            if (units == AmountUnits.Chip)
                return AmountWon;
            if (units == AmountUnits.BigBlind)
                return AmountWonInBB;
            return (AmountWon.ConvertCurrencies(ConfigCurrencies.I.MainCurrency, units.ToCurrencyOrCatch()) / 100);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double AllInEvInUnits(AmountUnits units)
        {
            if (units == AmountUnits.Chip)
                return AllinEV;
            if (units == AmountUnits.BigBlind)
                return AllinEVInBB;
            return (AllinEV.ConvertCurrencies(ConfigCurrencies.I.MainCurrency, units.ToCurrencyOrCatch()) / 100);
        }

        /// <summary>
        /// Only Chip returns the value unchanged. Every other unit, BigBlind included, goes through
        /// ToCurrencyOrCatch, and the result is not divided by 100.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double ToUnits(double value, AmountUnits units)
        {
            if (units == AmountUnits.Chip)
                return value;
            return value.ConvertCurrencies(ConfigCurrencies.I.MainCurrency, units.ToCurrencyOrCatch());
        }

        /// <summary>
        /// Hidden series are replaced by double.MinValue so they can never be the maximum. If no
        /// series is shown, the result is double.MinValue in the BB and Chip cases.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double MaxAmount(WinGraphOptions options)
        {
            if (options.AmountUnits == AmountUnits.BigBlind)
                return ComparisonHelper.Max(options.IsNetWonShown ? AmountWonInBB : double.MinValue,
                    options.IsWonAtSdShown ? AmountWonAtSDInBB : double.MinValue,
                    options.IsWonWithoutSdShown ? AmountWonWithoutSDInBB : double.MinValue,
                    options.IsAllinEvShown ? AllinEVInBB : double.MinValue);
            if(options.AmountUnits == AmountUnits.Chip)
                return ComparisonHelper.Max(options.IsNetWonShown ? AmountWon : double.MinValue,
                    options.IsWonAtSdShown ? AmountWonAtSD : double.MinValue,
                    options.IsWonWithoutSdShown ? AmountWonWithoutSD : double.MinValue,
                    options.IsAllinEvShown ? AllinEV : double.MinValue);
            // For a currency unit, the maximum is found in main currency and converted once. This
            // gives the same ordering as converting each series, as long as the conversion
            // preserves order.
            return ComparisonHelper.Max(options.IsNetWonShown ? AmountWon : double.MinValue,
                    options.IsWonAtSdShown ? AmountWonAtSD : double.MinValue,
                    options.IsWonWithoutSdShown ? AmountWonWithoutSD : double.MinValue,
                    options.IsAllinEvShown ? AllinEV : double.MinValue)
                .ConvertCurrencies(ConfigCurrencies.I.MainCurrency,
                    options.AmountUnits.ToCurrencyOrCatch());
        }

        /// <summary>
        /// This mirrors MaxAmount, but hidden series become double.MaxValue so they never win the
        /// minimum. With nothing shown, the BB and Chip cases return double.MaxValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double MinAmount(WinGraphOptions options)
        {
            if (options.AmountUnits == AmountUnits.BigBlind)
                return ComparisonHelper.Min(options.IsNetWonShown ? AmountWonInBB : double.MaxValue,
                    options.IsWonAtSdShown ? AmountWonAtSDInBB : double.MaxValue,
                    options.IsWonWithoutSdShown ? AmountWonWithoutSDInBB : double.MaxValue,
                    options.IsAllinEvShown ? AllinEVInBB : double.MaxValue);
            if (options.AmountUnits == AmountUnits.Chip)
                return ComparisonHelper.Min(options.IsNetWonShown ? AmountWon : double.MaxValue,
                    options.IsWonAtSdShown ? AmountWonAtSD : double.MaxValue,
                    options.IsWonWithoutSdShown ? AmountWonWithoutSD : double.MaxValue,
                    options.IsAllinEvShown ? AllinEV : double.MaxValue);
            // As in MaxAmount, this picks the minimum in main currency and then applies one
            // conversion, with no division by 100.
            return ComparisonHelper.Min(options.IsNetWonShown ? AmountWon : double.MaxValue,
                    options.IsWonAtSdShown ? AmountWonAtSD : double.MaxValue,
                    options.IsWonWithoutSdShown ? AmountWonWithoutSD : double.MaxValue,
                    options.IsAllinEvShown ? AllinEV : double.MaxValue)
                .ConvertCurrencies(ConfigCurrencies.I.MainCurrency,
                    options.AmountUnits.ToCurrencyOrCatch());
        }
    }

    /// <summary>
    /// The only member is an empty public constructor.
    /// </summary>
    public class HandP
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HandP()
        {
        }
    }
}
