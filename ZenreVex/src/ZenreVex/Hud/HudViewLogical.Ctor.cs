/*
 * Builds the HUD layer for one table from a HudData. The constructor resolves the shared
 * providers, turns the seats by Offset and fills one StatisticsViewContext that every child view
 * shares. It then adds the menu, the stat page items of each player and the showdown views, in
 * that order. AddPlayerStatPageItems gives each player a cloned context and decides, item by item,
 * which stat page items to add.
 */
using System;
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Entities;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Hud;

public partial class HudViewLogical
{
    /// <summary>
    /// The HUD over a table for the hand given: the HUD menu, the stat page items of the profile's popup for each player
    /// whose display options the hand's start meets (the hero's only those shown on the hero, none in the replayer),
    /// and the last showdown. Seats turn so that the hero sits at the room's preferred seat; a hand the licence does not
    /// cover shows only what may be shown without statistics.
    /// </summary>
    public HudViewLogical(HudData hudData, HudTableArea hudArea, ISwitchProfileDialogObserver iSwitchProfileDialogObserver)
    {
        // The check comes before any other work because hudData.Hand is read right after.
        if(hudData == null)
            throw new ArgumentNullException(nameof(hudData));

        _session = LogSessions.Hud;
        _playerStatisticsProvider = Workflow.Get<IPlayerStatisticsDataProvider>();
        _playerNotesProvider = Workflow.Get<PlayerNotesProvider>();
        _tablesPsdCache = Workflow.Get<TablesPsdCache>();
        _preflopChartsDetectionManager = Workflow.Get<PreflopChartsDetectionManager>();
        _hudArea = hudArea;
        _lastHudData = hudData;
        _previousHudData = hudData;

        Hand hand = hudData.Hand;
        // For example, a hero at seat 5 with a preferred seat of 2 gives an Offset of 3. With no
        // configured hero, the Offset is 0 and the seats stay as they are.
        Offset = hand.HeroPlayerByConfig != null ? hand.HeroPlayerByConfig.SeatNmb - ConfigRooms.I.GetPreferedSeat(hand.TableSize, hand.Room) : 0;

        // This one value sets both IsStatisticsProhibited and IsRestrictionsApplied in the
        // context.
        bool isStatisticsProhibited = !LicenseProvider.Hits(hand);
        _statisticsViewContext = new StatisticsViewContext
        {
            HudViewLogical = this,
            TableHudManager = hudData.TableHudManager,
            IsHud = true,
            HudProfile = hudData.HudProfile,
            PopupProfile = hudData.MainPopupProfile,
            IsEditorsPreview = hudData.IsEditorsPreview,
            IsReplayer = hudData.HandSource == HandSources.Replayer,
            IsLive = hand.IsLive,
            IsAnonimousTable = hand.IsAnonimousTable,
            IsDynamicHudEnabled = hand.IsDynamic,
            IsStatisticsProhibited = isStatisticsProhibited,
            IsRestrictionsApplied = isStatisticsProhibited,
            IsPreflopChartsRestricted = !(LicenseProvider.LicenseInfoAnswer?.SubscriptionInfo(LicenseProvider.Decryptor)?.IsSymmetric ?? false),
            PlayerOnPrefferedSeat = hudData.PlayerOnPrefferedSeat,
            ISwitchProfileDialogObserver = iSwitchProfileDialogObserver,
            FilterStatDataEventAggregator = new FiltersDataChangedEventAggregator(),
            DisplayDataEventAggregator = DisplayDataChangedEventAggregator,
            BadgeActivatedEventAggregator = new PlayerBadgeActivatedEventAggregator(),
            BadgeDeactivatedEventAggregator = new PlayerBadgeDeactivatedEventAggregator(),
            ExpressionEventAggregator = new ExpressionStatChangedEventAggregator(),
            PlayerStacksizeDataChangedEventAggregator = PlayerStacksizeDataChangedEventAggregator
        };
        _noteGroups = _statisticsViewContext.NoteGroups;

        // Without a table area there is no place for the menu, so only the menu is skipped.
        if(hudArea != null)
        {
            var menuParams = new HudDeltaParams(hand.Room, hand.TableSize, hudData.GameType, 0, Guid.Empty, _statisticsViewContext.IsReplayer);
            // The menu's point comes from the prescaled client area size and gaps of the area, and
            // is applied as its top-left margin.
            Point menuPosition = HudDeltaHelper.GetPosition(menuParams, hudArea.PrescaledClientAreaSize, hudArea.PrescaledGapX, hudArea.PrescaledGapY);
            AddLogicalChild(new HudMenuLogical(_statisticsViewContext)
                {
                    GameType = hudData.GameTypeOption,
                    HudProfileId = hudData.HudProfile?.Id ?? 0,
                    ISwitchProfileDialogObserver = iSwitchProfileDialogObserver,
                    HudDeltaParams = menuParams,
                    TableHwnd = hudData.TableHwnd,
                    IsReplayer = _statisticsViewContext.IsReplayer
                }
                .WithMargin(menuPosition.X, menuPosition.Y, 0, 0)
                .AlignTopLeft());
        }

        // A null HudProfile or a profile without a popup gives no stat page items for any player.
        if(hudData.HudProfile?.Popup != null)
        {
            foreach(PlayerInHand player in hand.Players)
                AddPlayerStatPageItems(player, hudData);
        }

        if(hudData.ShowdownHudInfo != null)
            OnShowdownHudInfoChanged(hudData.ShowdownHudInfo, hudData, hudArea);
    }

    void AddPlayerStatPageItems(PlayerInHand player, HudData hudData)
    {
        // The hero here is whoever shares a nickname with PlayerOnPrefferedSeat. When that player
        // is null, the comparison is against null.
        bool shouldShowStatsForHero = player.Nickname == hudData.PlayerOnPrefferedSeat?.Nickname;
        // Each player gets a clone of the context, so their nickname and table-stats mode never
        // leak into the shared context or into another player's.
        StatisticsViewContext context = _statisticsViewContext.Clone()
            .WithPlayer(player.Nickname.ToNicknameRoom(hudData.Hand.Room))
            .TableStatsMode(hudData.IsInTableStatsMode(player.Nickname));
        StatisticsViewData data = GetStatisticsViewData(player, hudData, context.IsTableStatsMode);
        // This is null when the list is null or has no entry for the player. HitsDynamicOptions
        // then receives null.
        PlayerDynamicDisplayData displayData = hudData.PlayerDynamicDisplayDatas?.FirstOrDefault(d => d.Player.Nickname == player.Nickname);

        // The items of all stat pages are flattened into one list before the loop runs.
        foreach(StatPageItem statPageItem in hudData.HudProfile.Popup.StatPages.SelectMany(t => t.StatPageItems).ToList())
        {
            if(shouldShowStatsForHero && (!statPageItem.ShowOnHero() || _statisticsViewContext.IsReplayer))
                continue;

            if(context.IsStatisticsProhibited && !statPageItem.ShouldBeShownIfStatisticsProhibited)
                continue;

            // An item with display options is added right away only at the hand's initial state,
            // and only if HitsOnHandStart passes. Items without display options go straight to the
            // add.
            if(statPageItem.DisplayOptions != null
               && !(hudData.Hand.IsInInitialState && DisplayOptionsHelper.HitsOnHandStart(hudData.Hand, player, hudData.PlayerOnPrefferedSeat, statPageItem.DisplayOptions, data.HandsCount, !data.IsReg, data.GameTypeStatData, statPageItem.ContentFilterId ?? 0)))
            {
                // At the initial state, a failed start check is final.
                if(hudData.Hand.IsInInitialState)
                    continue;

                // Later in the hand, an item must pass both the initial options and the dynamic
                // options.
                if(!DisplayOptionsHelper.HitsInitialOptions(hudData.Hand, player, hudData.PlayerOnPrefferedSeat, statPageItem.DisplayOptions, data.HandsCount, !data.IsReg, data.GameTypeStatData, statPageItem.ContentFilterId ?? 0))
                    continue;

                if(!DisplayOptionsHelper.HitsDynamicOptions(statPageItem.DisplayOptions, displayData))
                    continue;
            }

            AddStatPageItem(statPageItem, player, hudData, data, context);
        }
    }
}
