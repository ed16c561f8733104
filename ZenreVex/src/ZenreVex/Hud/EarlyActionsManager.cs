/*
 * Holds back messages for games whose start has not arrived yet and hands them over with the
 * start. OnMessageReceived returns true when a message can be processed now. A start message
 * always passes, marks its game as accepted and returns that game's buffered messages. A later
 * message for an accepted game passes straight through, and one for an unknown game is buffered
 * and returns false.
 */
using System.Collections.Generic;
using Common;

namespace ZenreVex.Hud
{
    public class EarlyActionsManager
    {
        private static Dictionary<long, List<IDynamicMessageData>> gameMap;
        /// <summary>
        /// Games are added but never removed, so the set grows by one entry for each hand started.
        /// </summary>
        private static HashSet<long> acceptedGames;

        public static bool OnMessageReceived(IDynamicMessageData data, out List<IDynamicMessageData> earlyActions)
        {
            if (data.Type == DynamicMessageTypes.StartHand)
            {
                acceptedGames.Add(data.GameNumber);

                // When nothing was buffered, TryGetValue leaves earlyActions null, so callers get
                // null rather than an empty list.
                if (gameMap.TryGetValue(data.GameNumber, out earlyActions))
                {
                    gameMap.Remove(data.GameNumber);
                    return true;
                }
                return true;
            }

            earlyActions = null;
            if (acceptedGames.Contains(data.GameNumber))
                return true;

            gameMap.AddOrAddToList(data.GameNumber, data);
            return false;
        }

        static EarlyActionsManager()
        {
            gameMap = new Dictionary<long, List<IDynamicMessageData>>();
            acceptedGames = new HashSet<long>();
        }
    }
}
