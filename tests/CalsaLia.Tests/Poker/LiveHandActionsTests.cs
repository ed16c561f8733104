/*
 * A live hand, given as a start record and a list of actions and deals, is verified before
 * conversion. Verify throws InvalidOperationException for a seat that is not in the start record,
 * a deal without cards, or a hand with no start record. Seat numbers are also resolved to
 * nicknames.
 */
using System;
using System.Collections.Generic;
using JalriVo;
using JalriVo.LiveActions;
using Xunit;

namespace CalsaLia.Tests.Poker
{
    public class LiveHandActionsTests
    {
        /// <summary>
        /// Only seats 1 and 4 are taken, so any other seat number in an action is unknown.
        /// </summary>
        private static LiveHandActions Hand(params ILiveAction[] actions) => new LiveHandActions
        {
            StartHandLive = new StartHandLive
            {
                GameNumber = 7,
                Seats = new List<PlayerSeatInfoLive>
                {
                    new PlayerSeatInfoLive { SeatNmb = 1, Nickname = "a", IsDealer = true },
                    new PlayerSeatInfoLive { SeatNmb = 4, Nickname = "b", IsHero = true },
                }
            },
            Actions = new List<ILiveAction>(actions)
        };

        [Fact]
        public void VerifyRefusesHandsThatCannotBeConverted()
        {
            // This hand passes: both seats are known, and the turn's cards carry the flop's three
            // cards plus one.
            Hand(new ActionLive { SeatNmb = 1, Type = ActionType.Raise, Amount = 3 },
                 new ActionLive { SeatNmb = 4, Type = ActionType.Call },
                 new DealLive { Street = Street.Flop, StreetCards = "Ah7c2d" },
                 new DealLive { Street = Street.Turn, StreetCards = "Ah7c2dKs" }).Verify();

            // Seat 2 is not in the start record.
            Assert.Throws<InvalidOperationException>(() => Hand(new ActionLive { SeatNmb = 2, Type = ActionType.Fold }).Verify());
            // The turn deal has no cards.
            Assert.Throws<InvalidOperationException>(() => Hand(new DealLive { Street = Street.Turn }).Verify());
            // The hand has no start record at all.
            Assert.Throws<InvalidOperationException>(() => new LiveHandActions().Verify());
            Assert.Equal("b", Hand().StartHandLive.GetNickname(4));
            // No player sits on seat 3, so the lookup throws instead of returning null.
            Assert.Throws<InvalidOperationException>(() => Hand().StartHandLive.GetNickname(3));
        }
    }
}
