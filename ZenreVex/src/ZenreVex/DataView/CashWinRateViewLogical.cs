/*
 * Text cell for a cash win rate that adds a tooltip naming the unit, big blinds per 100 hands, to
 * the base text element.
 */
using System.Windows;

namespace ZenreVex.DataView
{
    public partial class CashWinRateViewLogical : TextCellContentViewLogical
    {
        public string PositiveColor;
        public string NegativeColor;

        private const double WinRateThreshold = 10d;

        public override FrameworkElement GetRootView()
        {
            var element = base.GetRootView();
            element.ToolTip = "Cash Win Rate (bb/100)";
            return element;
        }
    }
}
