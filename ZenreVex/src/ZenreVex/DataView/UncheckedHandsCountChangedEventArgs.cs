/*
 * Event data pairing a player with that player's count of unchecked hands.
 */
using System;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class UncheckedHandsCountChangedEventArgs : EventArgs
    {
        public int UncheckedHandsCount;
        public NicknameRoom Player;
    }
}
