using System;
using System.Collections.Generic;
using System.IO;
using Common;
using Xunit;
using ZenreVex.Config;
using ZenreVex.Hud;
using ZenreVex.Import;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Hud
{
    [Collection("Settings")] // tests that set the settings directory run one at a time
    public class ActionHelperIndicatorTests
    {
        // the indicator of a room turns on with the first new hand that the room's action helper sends the HUD
        [Fact]
        public void TheIndicatorOfARoomIsActiveOnceItsActionHelperSendsANewHand()
        {
            // the indicator keeps the auto import worker, which reads ConfigAutoImport: its defaults name the Windows
            // system drive, which Mono has not
            SingleFileObject.Directory = Path.Combine(Path.GetTempPath(), "CalsaLia.Tests", "Config");
            // An empty folder list, saved so the worker reads this file rather than the defaults.
            new ConfigAutoImport { AutoImportFolders = new List<string>() }.Save();
            var indicator = new ActionHelperIndicatorViewModel { Room = Rooms.PokerStars };
            var newHand = Workflow.EventAggregator.GetEvent<DynamicNewHandReceived>();

            // A hand of another room leaves the PokerStars indicator off.
            newHand.Publish(new DynamicHandData(741852963, Rooms.Pacific, new IntPtr(0x3B0C20), SideSoftware.PacificCaption));
            Assert.False(indicator.IsActive);

            // The game number is beyond the int range: it is kept as a long.
            newHand.Publish(new DynamicHandData(230114511743, Rooms.PokerStars, new IntPtr(0x2A0F14), SideSoftware.StarsHelper));
            Assert.True(indicator.IsActive);
            Assert.Contains(230114511743L, indicator.ReceivedGameNumbers);
        }

        // a caption's game numbers are not the hand histories': its room's indicator keeps the tables it told of
        [Fact]
        public void TheIndicatorOfARoomMatchedByTablesIsActiveOnceItsCaptionSendsANewHand()
        {
            SingleFileObject.Directory = Path.Combine(Path.GetTempPath(), "CalsaLia.Tests", "Config");
            new ConfigAutoImport { AutoImportFolders = new List<string>() }.Save();
            // This indicator matches the room's tables through FindTableDynamic rather than
            // through game numbers.
            var indicator = new ActionHelperIndicatorByTableHwnd(new FindTableDynamic()) { Room = Rooms.Pacific };

            Workflow.EventAggregator.GetEvent<DynamicNewHandReceived>()
                .Publish(new DynamicHandData(5120447, Rooms.Pacific, new IntPtr(0x4C0A36), SideSoftware.PacificCaption));

            // The caption's number is not a hand history's, yet the indicator turns on through the
            // table it told of.
            Assert.True(indicator.IsActive);
        }
    }
}
