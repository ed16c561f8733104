/*
 * Event payload giving the filter id, the player and that pair's new unchecked hand count.
 */
using ZenreVex.Database;
using ZenreVex.Localization;

namespace ZenreVex.Import
{
    public class HandsCounterValueChangedArgs
    {
        public int CounterFilterId;

        public ZenreVex.Poker.NicknameRoom Player;

        public int NewHandsCount;
    }
}
