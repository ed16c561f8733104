/*
 * Keeps the hands received for one game number in arrival order, clearing them when a different
 * number arrives, and tracks whether the configured hero was seen folded in that game.
 */
using System.Collections.Generic;
using System.Linq;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Hud
{
    public class TableDynamicHandsFlow
    {
        private List<Hand> dynamicHandsList = new List<Hand>();
        public long СurrentGamenumber;
        public bool IsHerosFoldHappened { get; private set; }

        public Hand GetLastHand()
        {
            lock (dynamicHandsList)
            {
                return dynamicHandsList.LastOrDefault();
            }
        }

        public bool IsHandLast(Hand hand)
        {
            lock (dynamicHandsList)
            {
                // Compares references, so only the same instance counts as last.
                return dynamicHandsList.LastOrDefault() == hand;
            }
        }

        public void OnDynamicHandReceived(Hand hand)
        {
            lock (dynamicHandsList)
            {
                // A changed game number starts a fresh list and resets the fold flag.
                if (hand.GameNumber != СurrentGamenumber)
                {
                    СurrentGamenumber = hand.GameNumber;
                    dynamicHandsList.Clear();
                    IsHerosFoldHappened = false;
                }
                dynamicHandsList.Add(hand);

                // Once set, the flag stays true until the game number changes, even if later hands
                // show the hero unfolded.
                if (hand.HeroPlayerByConfig != null && hand.HeroPlayerByConfig.IsFolded)
                    IsHerosFoldHappened = true;
            }
        }
    }
}
