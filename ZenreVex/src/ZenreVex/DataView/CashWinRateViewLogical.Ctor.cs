using System;
using System.Globalization;
using Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class CashWinRateViewLogical
    {
        /// <summary>
        /// The player's win rate in the cash games (big blinds per 100 hands), "--" with no cash hands; past the
        /// threshold either way it takes the positive or negative colour when one is given.
        /// </summary>
        public CashWinRateViewLogical(CashWinRateCellContent model, StatisticsViewData data, StatisticsViewContext context)
            : base(model, data, context)
        {
            // A null Psd gives no value, so the cell shows "--".
            double? winRate = data.Psd?.GetCashWinRate(out _);
            // Rounded to one decimal with invariant formatting: 12.345 shows as "12.3".
            Text = winRate.HasValue ? winRate.Value.Rounded(1).ToString(CultureInfo.InvariantCulture) : "--";
            // Only rates of at least 10 either way are coloured: -9.9 keeps the default colour,
            // and -10 takes the negative one.
            if (!winRate.HasValue || Math.Abs(winRate.Value) < WinRateThreshold)
                return;
            string color = winRate.Value > 0 ? PositiveColor : NegativeColor;
            if (color != null)
                FontOptions.Foreground = color;
        }
    }
}
