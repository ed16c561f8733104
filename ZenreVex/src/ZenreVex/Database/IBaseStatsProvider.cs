using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>A player's base statistics (hands, VPIP, PFR...) that the hand plot shows beside his name; null when unknown.</summary>
    public interface IBaseStatsProvider
    {
        /// <summary>
        /// The same nickname in another room is another player.
        /// </summary>
        BaseStats Get(string nickname, Rooms room);
    }
}
