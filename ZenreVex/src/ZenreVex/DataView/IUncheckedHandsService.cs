using System;
using System.Collections.Generic;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>The hands of a player that a notes icon counts until the user has looked at them.</summary>
    public interface IUncheckedHandsService
    {
        /// <summary>
        /// Raised when a player's count changes, so a notes icon can show the new count.
        /// </summary>
        event Action<UncheckedHandsCountChangedEventArgs> UncheckedHandsCountChanged;

        int GetUncheckedHandsCount(NicknameRoom player);

        IEnumerable<Hand> GetUncheckedHands(NicknameRoom player);

        /// <summary>
        /// After this, the player's count is zero until AddToUnchecked adds a hand.
        /// </summary>
        void SetAllHandsChecked(NicknameRoom player);

        void AddToUnchecked(Hand hand, NicknameRoom player);
    }
}
