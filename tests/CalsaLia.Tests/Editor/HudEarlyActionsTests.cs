/*
 * Checks that EarlyActionsManager holds a hand's action messages that arrive before that hand's
 * start, and hands them back with the start message. Its static OnMessageReceived returns false
 * while it holds a message and true once the hand has started. Its out list is null whenever
 * nothing is released. The manager is called statically, so held messages outlive a test, and each
 * test uses game numbers of its own.
 */
using System;
using System.Collections.Generic;
using Xunit;
using ZenreVex.Hud;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Editor
{
    public class HudEarlyActionsTests
    {
        /// <summary>The start of a hand as the side program sends it (the parser's own message class is not built yet).</summary>
        private class StartHandMessage : IDynamicMessageData
        {
            /// <summary>
            /// Defaults to StartHand, so a test needs to set only GameNumber.
            /// </summary>
            public DynamicMessageTypes Type { get; set; } = DynamicMessageTypes.StartHand;
            public long GameNumber { get; set; }
            public IntPtr TableHwnd { get; set; }
            public string OriginalMessage { get; set; }
        }

        [Fact]
        public void ActionsBeforeTheHandsStartAreHeldAndGivenWithTheStart()
        {
            const long gameNumber = 910001;
            var earlyRaise = new ActionMessageData { Type = DynamicMessageTypes.Action, GameNumber = gameNumber, Nickname = "Villain", ActionType = ActionTypes.Raise, BetAmount = 3 };

            // The hand has not started, so the raise is kept and nothing comes back.
            Assert.False(EarlyActionsManager.OnMessageReceived(earlyRaise, out List<IDynamicMessageData> held));
            Assert.Null(held);

            Assert.True(EarlyActionsManager.OnMessageReceived(new StartHandMessage { GameNumber = gameNumber }, out List<IDynamicMessageData> released));
            // The start releases exactly the one raise held for game 910001.
            Assert.Equal(new IDynamicMessageData[] { earlyRaise }, released);

            var laterCall = new ActionMessageData { Type = DynamicMessageTypes.Action, GameNumber = gameNumber, Nickname = "Hero", ActionType = ActionTypes.Call, BetAmount = 3 };
            // Once the hand has started, actions go straight through: true, with nothing held to
            // release.
            Assert.True(EarlyActionsManager.OnMessageReceived(laterCall, out List<IDynamicMessageData> none));
            Assert.Null(none);
        }

        [Fact]
        public void AnEarlyActionOfAnotherHandStaysHeldWhenThisHandStarts()
        {
            var otherHandsAction = new ActionMessageData { Type = DynamicMessageTypes.Action, GameNumber = 910011, Nickname = "Villain", ActionType = ActionTypes.Bet, BetAmount = 2 };
            // The action is for game 910011, so it is held under that number.
            Assert.False(EarlyActionsManager.OnMessageReceived(otherHandsAction, out _));

            Assert.True(EarlyActionsManager.OnMessageReceived(new StartHandMessage { GameNumber = 910012 }, out List<IDynamicMessageData> released));
            // Null, not an empty list: the start of 910012 matches no held action, and 910011's
            // action stays held.
            Assert.Null(released);
        }
    }
}
