/*
 * Keeps an in-memory index of recent hands that include the hero and answers per-player queries
 * over it. AddToLastHands fills the dictionary under a lock, and the query methods read it under
 * the same lock, filtering by room and by the players who put money in voluntarily. A debug
 * provider reads hands from a file instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
    public partial class LastHandsProvider : ILastHandsProvider
    {
        /// <summary>
        /// Keyed by game number, and used as the lock object for every read and write.
        /// </summary>
        public Dictionary<long, LastHandProxy> LastHands;

        public IEnumerable<ZenreVex.ParseAndProcess.Hand> GetLastHands(NicknameRoom player, int limit = int.MaxValue)
        {
            lock (LastHands)
            {
                // ToList materialises the filtered hands while the lock is held; they are sorted
                // on -GameNumber before limit is applied.
                return LastHands.Values
                    .Where(x => x.Hand.Room == player.Room && x.VpipedPlayers.Contains(player.Nickname))
                    .Select(x => x.Hand)
                    .ToList()
                    .SortBy(x => -x.GameNumber)
                    .Take(limit);
            }
        }

        public IEnumerable<ZenreVex.ParseAndProcess.Hand> GetLastHandsKnownCards(NicknameRoom player,
            int limit = int.MaxValue)
        {
            lock (LastHands)
            {
                // Re-enters the lock taken inside GetLastHands, which Monitor allows on the same
                // thread; limit is applied after the known-cards filter.
                return GetLastHands(player)
                    .Where(x => x.FindPlayer(player.Nickname).IsCardsKnown)
                    .Take(limit);
            }
        }
        private void AddToLastHands(ZenreVex.ParseAndProcess.Hand h)
        {
            // Hands are recorded only while auto-import is started and only if they contain the
            // hero.
            if (h == null || !AutoImportWorker.IsStarted || !h.HasHero)
                return;

            lock (LastHands)
            {
               
                // The first hand stored for a game number wins and later duplicates are ignored.
                // The VPIP nickname set is built once here, so each query does a hash lookup.
                if (!LastHands.ContainsKey(h.GameNumber))
                    LastHands.Add(h.GameNumber, new LastHandProxy
                    {
                        Hand = h,
                        VpipedPlayers = h.Players.Where(x => x.DidVpip)
                            .Select(x => x.Nickname)
                            .ToHashSet()
                    });
            }
        }
    }


    public class LastHandProxy
    {
        public ZenreVex.ParseAndProcess.Hand Hand;
        public HashSet<string> VpipedPlayers;
    }


    public class LastHandsProviderDebug : ILastHandsProvider
    {
        public IEnumerable<ZenreVex.ParseAndProcess.Hand> GetLastHands(NicknameRoom player, int limit = int.MaxValue)
        {
            // Rereads lastHands.txt from the current directory on every call and ignores player.
            return HandsFromFilesProvider.GetHandsFromFile(Environment.CurrentDirectory + "\\lastHands.txt")
                .Take(limit).Select(x=>x);
        }

        public IEnumerable<ZenreVex.ParseAndProcess.Hand> GetLastHandsKnownCards(NicknameRoom player, int limit = int.MaxValue)
        {
            // Returns the same hands as GetLastHands, with no known-cards filter.
            return GetLastHands(player, limit);
        }
    }
}
