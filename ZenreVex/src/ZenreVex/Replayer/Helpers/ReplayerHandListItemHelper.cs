/*
 * Builds replayer list items from parsed hands. Each item gets the pot and showdown data, and also
 * the hero's VPIP flag and winnings when the hero name matches a player in the hand.
 */
using ZenreVex.ParseAndProcess;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ZenreVex.Replayer.Helpers
{
    public class ReplayerHandListItemHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<ReplayerHandListItem> Convert(IEnumerable<Hand> hands, string heroname)
        {
            // Select is lazy, so each item is built only when the result is enumerated, and again
            // on every new enumeration.
            return hands.Select(x => Convert(x, heroname));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ReplayerHandListItem Convert(Hand hand, string heroname)
        {
            ReplayerHandListItem item = new ReplayerHandListItem()
            {
                Hand = hand,
                FinalPot = hand.FinalPotSize,
                HasShowdown = hand.HasShowDown,
            };

            PlayerInHand hero = hand.FindPlayer(heroname);
            // If the hero is not in the hand, both hero fields keep their defaults.
            if (hero != null)
            {
                item.HeroDidVpip = hero.DidVpip;
                // Winnings are copied only when the hero voluntarily put money in. Otherwise
                // HeroAmountWon stays at its default even if the hero won chips.
                if (hero.DidVpip)
                {
                    item.HeroAmountWon = hero.AmountWonInHand;
                }
            }

            return item;
        }
    }
}
