using System;
using Common;
using Xunit;
using ZenreVex.Hud;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Hud
{
    public class FindTableDynamicTests
    {
        // the HUD tells of each new hand of the rooms' dynamic messages (HudManager.OnDynamicMessagesReceived); the
        // hand auto-imported later finds its table by its game number, whatever the table's title
        [Fact]
        public void AnImportedHandFindsItsTableByTheGameNumberOfTheDynamicMessages()
        {
            // Made before the message is published, so it hears of the new hand.
            var findTable = new FindTableDynamic();
            var tableHwnd = new IntPtr(0x2A0F14);

            Workflow.EventAggregator.GetEvent<DynamicNewHandReceived>()
                .Publish(new DynamicHandData(230114511742, Rooms.PokerStars, tableHwnd, SideSoftware.StarsHelper));

            // No title is read: the hand is matched by its room and game number alone, whatever
            // its table name.
            Assert.Equal(tableHwnd, findTable.FindTable(new Hand { GameNumber = 230114511742, Room = Rooms.PokerStars, TableName = "Aalbert II" }));
        }
    }
}
