using System;
using System.Collections;
using System.Reflection;
using ClientServerCommon;
using Common;
using Gurock.SmartInspect;
using Xunit;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Stats
{
    /// <summary>
    /// xUnit runs no two test classes of the same collection at once, so the settings and Workflow
    /// registrations made here are not changed under this class by another one.
    /// </summary>
    [Collection("Settings")] // the hero's hands are summed by the game types of the settings
    public class HerosStatsModeTests
    {
        public HerosStatsModeTests()
        {
            StatsTestData.Init();
            // the profiles taken for the game type are empty popups: no filter is imported, the hands are counted
            Workflow.RegisterInstance(new Repository<HudProfile>());
            Workflow.RegisterInstance(new Repository<PopupProfile>());
            Workflow.RegisterInstance<IProfileForGametypeProvider>(new ProfilesForGametypeProvider());
            // NoFilterGroupsToImport gets this same instance back through Workflow.Get and fills
            // its cache.
            Workflow.RegisterInstance(new PreparedFiltersRepository());
            // LicenseModule's sender, never connected here: no licence nor trial is known, the hands built are the free ones
            Workflow.RegisterInstance<IEncryptedMessageSender>(new EncryptedMessageSender(new MessageSenderClient("127.0.0.1", 1, 1000),
                new Session(new SmartInspect("CalsaLia.Tests"), "Network"),
                new ClientPacketHeader("fingerprint", null, null, Environment.MachineName, null, ClientVersionInfo.Parse("3.2.1.177")), null));
        }

        // The main popup's hero mode ("Hero's stats": StatisticsPopupService.ShowMainPopup with IsHerosStatisticsMode) shows
        // the hero's hands against the player, which the building of the stats keeps in each other player's statistics
        // (BuildStatsHelper.HandleHand), read by the popup's game type (GetHerosHandsCount, GetHerosGameTypeDataFull).
        [Fact]
        public void HerosHandsAgainstEachPlayerAreWhatTheHeroModeShows()
        {
            var psdCache = new PsdPartialCache(); // as the stats of the database are built, none read from it
            var helper = new BuildStatsHelper(psdCache);
            var hand = StatsTestData.Parse(HandStatsTests.RaiseHand);
            // This runs before the first hand is handled, so the game type's entry is already in
            // the repository's cache when the import looks for it.
            NoFilterGroupsToImport(hand.GameType);
            helper.HandleHand(hand);
            helper.HandleHand(StatsTestData.Parse(HandStatsTests.WalkHand));
            // Both hands are of this one game type; the counts of 2 below take it for each of
            // them.
            var gameTypeId = hand.GameTypeOption.Id;

            var playerA = psdCache.GetItem("PlayerA".ToNicknameRoom(Rooms.PokerStars));
            // 2 means both the raise hand and the walk count, each against PlayerA.
            Assert.Equal(2, playerA.GetHerosHandsCount(gameTypeId));
            Assert.Equal(2, playerA.GetHerosGameTypeDataFull(gameTypeId).HandsCount);
            Assert.Equal(8, playerA.GetHerosGameTypeDataFull(gameTypeId).AmountWon, 3); // 7.5 and 0.5 big blinds won by the hero
            Assert.Equal(2, playerA.GetHandsCount(gameTypeId)); // the player's own, the popup's other mode
            // The hero keeps no hero's hands against himself: 0.
            Assert.Equal(0, psdCache.GetItem("Hero".ToNicknameRoom(Rooms.PokerStars)).GetHerosHandsCount(gameTypeId));
        }

        // The filter groups that the import checks for the game type are those of the profiles and of the settings' board
        // groups and postflop diagrams; ConfigPostflopDiagram holds WPF brushes, which Mono lacks: none are kept for the
        // game type, as the repository keeps them once worked out.
        private static void NoFilterGroupsToImport(GameType gameType)
        {
            var repository = Workflow.Get<PreparedFiltersRepository>();
            // These are reached by reflection: renaming the nested type or its GameType and
            // Crosses fields, or the cache field, fails only when the test runs.
            var type = typeof(PreparedFiltersRepository).GetNestedType("FilterGroupCrossesForGameType", BindingFlags.NonPublic);
            var crosses = Activator.CreateInstance(type);
            type.GetField("GameType").SetValue(crosses, gameType);
            // An empty instance of the field's own type, so the game type has no filter group to
            // cross.
            type.GetField("Crosses").SetValue(crosses, Activator.CreateInstance(type.GetField("Crosses").FieldType));
            var cache = (IList)typeof(PreparedFiltersRepository).GetField("_filterGroupCrossForGameTypeCache", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(repository);
            cache.Add(crosses);
        }
    }
}
