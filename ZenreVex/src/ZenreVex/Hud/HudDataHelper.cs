/*
 * Builds the HudData that a HUD shows at two moments: the start of a hand and an action within it.
 * Both methods take the given HudProfile or the one registered for the hand's game type. If
 * neither exists, they log a warning and return null, and a Replayer source without a
 * ReplayerViewModel throws. The start variant marks the data as initial, leaves per-player dynamic
 * data null and adds showdown info. The action variant also needs a nonzero table handle. It runs
 * every display filter of the profile's popup proxy through a HandAnalyzer and turns the hits into
 * per-player display data. Both providers are fetched once through Workflow.Get.
 */
using Common;
using ZenreVex.DataModel;
using ZenreVex.Hud;
using ZenreVex.Model;
using ZenreVex.Replayer;
using Gurock.SmartInspect;
using System.Collections.Generic;
using ZenreVex.ParseAndProcess;
using System.Linq;
using ZenreVex.Hud.Entities;
using System.Runtime.CompilerServices;

namespace ZenreVex.Hud
{
    public class HudDataHelper
    {
        private static readonly HudProfileProxyProvider HudProfileProxyProvider;
        /// <summary>
        /// This one is public and writable, so any code can replace the provider after the static
        /// constructor has set it.
        /// </summary>
        public static IProfileForGametypeProvider ProfileForGametypeProvider;

        /// <summary>
        /// Runs before any static member is first used, so Workflow must already be able to supply
        /// both providers by then.
        /// </summary>
        static HudDataHelper()
        {
            HudProfileProxyProvider = Workflow.Get<HudProfileProxyProvider>();
            ProfileForGametypeProvider = Workflow.Get<IProfileForGametypeProvider>();
        }

        [MethodImpl]
        public static HudData GetHudDataOnHandStart(Hand hand, HandSources handSource, PlayerInHand playerOnPrefferedSeat, SessionAdvanced logSes, List<string> playersInTableStatsMode, HudProfile hudProfile = null, ReplayerViewModel replayerHandViewModel = null)
        {
            // A profile passed by the caller takes priority over the lookup by game type.
            hudProfile = hudProfile ?? ProfileForGametypeProvider.GetHudProfile(hand.GameType);
            if (hudProfile == null)
            {
                logSes.LogErrorUnqiue("HudProfile for GameTypeOption = {0} is null in the ReplayerHudController.OnHandStateChanged", null, Level.Warning);
                return null;
            }

            // The profile is checked first here, so a missing profile returns null before the
            // replayer check can throw.
            if (handSource == HandSources.Replayer && replayerHandViewModel == null)
            {
                throw new System.InvalidOperationException("ReplayerViewModel should be specified for replayer HUD");
            }

            return new HudData
            {
                Hand = hand,
                PlayersInTableStatsMode = playersInTableStatsMode,
                GameTypeOption = hand.GameTypeOption,
                IsInitialHandState = true,
                HandSource = handSource,
                HudProfile = hudProfile,
                ReplayerViewModel = replayerHandViewModel,
                TableHwnd = hand.TableHwnd,
                TableName = hand.TableName,
                PlayerDynamicDisplayDatas = null,
                PlayerOnPrefferedSeat = playerOnPrefferedSeat ?? hand.HeroPlayer ?? hand.HeroPlayerSitOuted,
                HudPopupProxy = HudProfileProxyProvider.GetProxy(hudProfile.Id),
                MainPopupProfile = ProfileForGametypeProvider.GetPopupProfile(hand.GameType),
                DynamicMessage = hand.DynamicMessage,
                ShowdownHudInfo = ShowdownHudInfo.FromHand(hand)
            };
        }

        [MethodImpl]
        public static HudData GetHudDataOnActionInHand(Hand hand, HandSources handSource, PlayerInHand playerOnPrefferedSeat, SessionAdvanced logSes, List<string> playersInTableStatsMode, HudProfile hudProfile = null, ReplayerViewModel replayerHandViewModel = null)
        {
            // Unlike the start variant, a zero handle throws before any profile lookup. A Replayer
            // call without a view model throws even when the profile is missing.
            if (hand.TableHwnd == System.IntPtr.Zero)
            {
                throw new System.InvalidOperationException("hand.TableHwnd can't be zero");
            }

            if (handSource == HandSources.Replayer && replayerHandViewModel == null)
            {
                throw new System.InvalidOperationException("ReplayerViewModel should be specified for replayer HUD");
            }

            hudProfile = hudProfile ?? ProfileForGametypeProvider.GetHudProfile(hand.GameType);
            if (hudProfile == null)
            {
                logSes.LogErrorUnqiue("HudProfile for GameTypeOption = {0} is null in the ReplayerHudController.OnHandStateChanged", null, Level.Warning);
                return null;
            }

            var hudPopupProxy = HudProfileProxyProvider.GetProxy(hudProfile.Id);
            var handAnalyzer = new HandAnalyzer(hand, new ActionHitsRanges());
            // Maps each nickname to the ids of the display filters that hit it. If filters 5 and 9
            // both report "Bob", Bob's list holds 5 and 9.
            var playersHitedFilters = new Dictionary<string, List<int>>();
            // With no popup proxy the map stays empty, and each player's lookup below finds no
            // entry.
            if (hudPopupProxy != null)
            {
                foreach (var filterCheckProxy in hudPopupProxy.DisplayFiltersProxies)
                {
                    var expressionsHits = handAnalyzer.CheckCases(filterCheckProxy);
                    // A null result from CheckCases adds nothing.
                    expressionsHits?.ForEach(x => playersHitedFilters.AddOrAddToList(x, filterCheckProxy.BaseFilter.Id));
                }
            }

            return new HudData
            {
                Hand = hand,
                PlayersInTableStatsMode = playersInTableStatsMode,
                HandSource = handSource,
                HudProfile = hudProfile,
                GameTypeOption = hand.GameTypeOption,
                TableHwnd = hand.TableHwnd,
                TableName = hand.TableName,
                ReplayerViewModel = replayerHandViewModel,
                PlayerDynamicDisplayDatas = hand.Players.Select(x => PlayerDynamicDisplayDataHelper.GetData(hand, x, playersHitedFilters.GetValue(x.Nickname))).ToList(),
                PlayerOnPrefferedSeat = playerOnPrefferedSeat ?? hand.HeroPlayer ?? hand.HeroPlayerSitOuted,
                HudPopupProxy = hudPopupProxy,
                MainPopupProfile = ProfileForGametypeProvider.GetPopupProfile(hand.GameType),
                PlayersHitedFilters = playersHitedFilters,
                DynamicMessage = hand.DynamicMessage
            };
        }
    }
}
