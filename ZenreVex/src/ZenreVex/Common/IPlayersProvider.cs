using System.Collections.Generic;
using ZenreVex.Poker;

namespace ZenreVex.Common
{
    /// <summary>
    /// Gives the players whose statistics are shown: one player, or the players of an alias
    /// </summary>
    public interface IPlayersProvider
    {
        /// <summary>
        /// For an alias, every player in it; otherwise a single player.
        /// </summary>
        IEnumerable<NicknameRoom> GetPlayers();
    }
}
