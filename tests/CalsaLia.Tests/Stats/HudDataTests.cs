using System.Collections.Generic;
using System.Linq;
using Common;
using Xunit;
using ZenreVex.Common;
using ZenreVex.Hud;
using ZenreVex.Model;

namespace CalsaLia.Tests.Stats
{
    [Collection("Settings")]
    public class HudDataTests
    {
        public HudDataTests()
        {
            StatsTestData.Init();
        }

        // The HUD's data of a hand at its start when no HUD or popup profile exists yet (a new database, none shipped): the
        // profiles taken for the game type are empty popups, which ask for no filter to import and show no stat.
        [Fact]
        public void HudOfAGameTypeWithoutProfilesIsAnEmptyPopup()
        {
            Workflow.RegisterInstance(new Repository<HudProfile>());
            Workflow.RegisterInstance(new Repository<PopupProfile>());
            Workflow.RegisterInstance<IProfileForGametypeProvider>(new ProfilesForGametypeProvider());
            // A static that outlives this test. It is set from the provider just registered, so
            // the helper takes the empty profiles.
            HudDataHelper.ProfileForGametypeProvider = Workflow.Get<IProfileForGametypeProvider>();
            var hand = StatsTestData.Parse(HandStatsTests.RaiseHand);

            var hudData = HudDataHelper.GetHudDataOnHandStart(hand, HandSources.AutoImport, null, LogSessions.Hud, new List<string>());

            // With an empty set of ids, both popups still ask for no filter.
            Assert.Empty(hudData.HudProfile.Popup.GetFiltersToImport(new HashSet<int>()));
            Assert.Empty(hudData.MainPopupProfile.Popup.GetFiltersToImport(new HashSet<int>()));
            Assert.Equal("Hero", hudData.PlayerOnPrefferedSeat.Nickname);
        }
    }
}
