/*
 * Builds showdown data from a hand by taking every non-hero player whose pocket cards are known
 * and converting each one with ShowdownPlayerDataLive.FromPlayerInHand.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Live.Entities;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Live
{
    public class ShowdownDataLive
    {
        public List<ShowdownPlayerDataLive> PlayersData;

        public static ShowdownDataLive FromHand(Hand hand)
        {
            return new ShowdownDataLive()
            {
                PlayersData = hand.Players.Where(x => !x.IsHero && x.PocketCards != null)
                    .Select(x => ShowdownPlayerDataLive.FromPlayerInHand(x)).ToList()
            };
        } 
    }
}
