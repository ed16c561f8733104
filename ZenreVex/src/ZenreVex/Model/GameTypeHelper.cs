using System.Linq;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Model
{
    public static class GameTypeHelper
    {
        /// <summary>
        /// The first game type of the settings that the hand hits; null when none does.
        /// </summary>
        public static GameTypeOption GetGameTypeOption(Hand hand)
        {
            // The list's order decides between game types a hand hits. A null list gives null.
            return ConfigGameTypes.I.GameTypes?.FirstOrDefault(x => x.GameType.Hits(hand));
        }
    }
}
