using System.Linq;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Common
{
    public static class PlayersProviderExtensions
    {
        /// <summary>The nickname of the first of the provider's players who sits in the hand, or null.</summary>
        public static string GetFirstPlayerNickname(this IPlayersProvider players, Hand hand)
        {
            // Players from other rooms are skipped; order follows the provider's list.
            return players.GetPlayers()
                .Where(x => x.Room == hand.Room)
                .Select(x => x.Nickname)
                .FirstOrDefault(x => hand.FindPlayer(x) != null);
        }
    }
}
