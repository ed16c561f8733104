/*
 * Keeps a fixed list of players and returns it without repeats each time GetPlayers is called.
 */
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Poker;

namespace ZenreVex.Common
{
    /// <summary>The players of an alias, each once.</summary>
    public class MultiplePlayerProvider : IPlayersProvider
    {
        private readonly List<NicknameRoom> players;

        public MultiplePlayerProvider(IEnumerable<NicknameRoom> players)
        {
            // ToList copies the sequence now, so later changes to the caller's source do not reach
            // this provider.
            this.players = players.ToList();
        }

        public IEnumerable<NicknameRoom> GetPlayers()
        {
            // Repeats are judged by NicknameRoom's default equality.
            return players.Distinct();
        }
    }
}
