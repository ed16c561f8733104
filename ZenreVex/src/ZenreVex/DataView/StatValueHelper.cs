/*
 * Formats statistic percentages for display. GetStatValue turns a cases and opportunities pair
 * into a StatValue with its text, and AddPrecedingZeroIfNeeded pads a one-character string
 * according to the HUD or popup setting chosen by the context.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Config;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    public class StatValueHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string AddPrecedingZeroIfNeeded(string statValue, StatisticsViewContext context)
        {
            // Only strings of exactly one character are padded, so "7" can become "07" while "--"
            // or "12" pass through unchanged.
            if (statValue.Length != 1)
            {
                return statValue;
            }

            if (context.IsHud && ConfigHudDataView.I.AddLeadingZeroToSingleDigitStats)
            {
                return "0" + statValue;
            }

            if (!context.IsHud && ConfigPopupDataView.I.AddLeadingZeroToSingleDigitStats)
            {
                return "0" + statValue;
            }

            return statValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StatValue GetStatValue(int cases, int opps)
        {
            StatValue statValue = new StatValue { Cases = cases, Opps = opps };
            // With zero opportunities the result is "--", Value is left unset and no division
            // happens.
            if (opps == 0)
            {
                statValue.ValueString = "--";
                return statValue;
            }

            // Example: 3 cases of 4 gives 75. 5 of 5 gives 100, shown as "99" when that option is
            // on. Other values show one decimal at or below the limit and are rounded to whole
            // numbers above it, where Math.Round sends halves to even, so 12.5 shows "12".
            var value = (double)cases / opps * 100.0;
            statValue.Value = value;
            if (ConfigDataViewGeneral.I.Display99InsteadOf100 && DoubleExtensions.IsAlmostEqual(statValue.Value.Value, 100, 1e-06))
            {
                statValue.ValueString = "99";
            }
            else if (statValue.Value <= ConfigDataViewGeneral.I.MaxValueToDisplayOneDecimal)
            {
                statValue.ValueString = Math.Round(statValue.Value.Value, 1).ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                statValue.ValueString = Math.Round(statValue.Value.Value).ToString(CultureInfo.InvariantCulture);
            }

            return statValue;
        }
    }
}
