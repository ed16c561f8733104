using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    /// <summary>Steps the hand plot window through a list of hands.</summary>
    public interface IHandPlotNavigationProvider
    {
        Hand NextHand();

        Hand PreviousHand();

        /// <summary>
        /// Pairs with NextHand: true when a hand follows the current one.
        /// </summary>
        bool HasNextHand();

        bool HasPreviousHand();
    }
}
