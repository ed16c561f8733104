using System.Windows;
using ZenreVex.DataView;

namespace ZenreVex.Hud.Controls
{
    /// <summary>The cards of a string ("AhJs", a board) shown as card pictures in a row, as the hand plot shows them.</summary>
    public static class CardsStringToViewConverter
    {
        /// <summary>
        /// What an empty or malformed string gives is decided by HandPlotView.CreateCardsView.
        /// </summary>
        public static FrameworkElement Convert(string cards)
        {
            return HandPlotView.CreateCardsView(cards);
        }
    }
}
