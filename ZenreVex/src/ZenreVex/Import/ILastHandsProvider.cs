/*
 * Fetches a player's recent hands, either all or only those with known cards; limit defaults to
 * int.MaxValue, so no cap.
 */
using System.Collections.Generic;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
    public interface ILastHandsProvider
    {
        IEnumerable<Hand> GetLastHands(NicknameRoom player, int limit = int.MaxValue);

        IEnumerable<Hand> GetLastHandsKnownCards(NicknameRoom player, int limit = int.MaxValue);
    }
}
