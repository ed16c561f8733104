using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// Tells a regular from a fish: a hand marks its players by it when it is processed.
    /// </summary>
    public interface IRegHelper
    {
        /// <summary>
        /// The answer is per room and per game type.
        /// </summary>
        bool IsReg(string nickname, Rooms room, GameTypeOption gameTypeOption);
    }
}
