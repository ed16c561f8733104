/*
 * Maintains the HUD overlay for one poker table as a grid of stat page item views, each placed at
 * a screen position derived from a player's seat. Update takes each new HudData and keeps the
 * previous one, so it can compare each player's dynamic display data with the last state. From
 * that it hides or collapses items on folds, restores or adds items in the replayer, and publishes
 * display-data and stack-size events. The showdown, dynamic-data and table-stats handlers all read
 * _lastHudData, which only Update replaces. OnTableSizeChanged repositions children from the
 * HudDeltaParams that each view stores when it is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Entities;
using ZenreVex.Hud.Controls;
using ZenreVex.Hud.Entities;
using ZenreVex.Hud.Helpers;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Hud;

public partial class HudViewLogical: GridLogical
{
    /// <summary>
    /// Supplies player statistics by nickname and room; used whenever a player is not in
    /// table-stats mode.
    /// </summary>
    readonly IPlayerStatisticsDataProvider _playerStatisticsProvider;
    readonly PlayerNotesProvider _playerNotesProvider;
    /// <summary>
    /// Statistics cached per table, keyed by window handle and zoom flag; read only in table-stats
    /// mode.
    /// </summary>
    readonly TablesPsdCache _tablesPsdCache;

    /// <summary>
    /// Receives a player's dynamic display data from Update when it differs from the previous state
    /// and dynamic HUD is enabled without restrictions.
    /// </summary>
    public DisplayDataChangedEventAggregator DisplayDataChangedEventAggregator = new();

    public PlayerStacksizeDataChangedEventAggregator PlayerStacksizeDataChangedEventAggregator = new();

    /// <summary>
    /// Seat rotation that AddStatPageItem passes to SeatNmbHelper.Offset before computing an item's
    /// position; callers set it directly.
    /// </summary>
    public int Offset;

    readonly List<NoteGroup> _noteGroups;
    readonly StatisticsViewContext _statisticsViewContext;
    /// <summary>
    /// Most recent state passed to Update; the showdown, dynamic-data and table-stats handlers take
    /// hand, profile and preferred-seat player from it.
    /// </summary>
    HudData _lastHudData;
    /// <summary>
    /// State before the latest Update, used only to tell whether each player's dynamic display data
    /// changed.
    /// </summary>
    HudData _previousHudData;
    readonly HudTableArea _hudArea;
    readonly SessionAdvanced _session;
    readonly PreflopChartsDetectionManager _preflopChartsDetectionManager;

    /// <summary>
    /// Runs the constructor inside Task.Factory.StartNew, so its work happens off the calling
    /// thread and the caller awaits the finished instance.
    /// </summary>
    public static async Task<HudViewLogical> InitAsync(HudData hudData, HudTableArea hudArea, ISwitchProfileDialogObserver iSwitchProfileDialogObserver)
    {
        var hudViewLogical = await Task.Factory.StartNew(() => new HudViewLogical(hudData, hudArea, iSwitchProfileDialogObserver));
        return hudViewLogical;
    }
    
    /// <summary>
    /// Throws before EnterMethod on null input, so the logger's enter and leave calls stay paired;
    /// every later exception is logged in the catch and not rethrown, so LeaveMethod still runs.
    /// </summary>
    public void Update(HudData hudData)
    {
        if(hudData == null)
            throw new ArgumentNullException(nameof(hudData));

        _session.EnterMethod("HudViewLogical.Update");

        try
        {
            // The old state must be captured before it is overwritten, or every comparison below
            // would be against the new data itself.
            _previousHudData = _lastHudData;
            _lastHudData = hudData;
            hudData.LogPlayerDynamicDisplayDatas(_session);

            //update dynamic DDs
            foreach(PlayerDynamicDisplayData displayData in hudData.PlayerDynamicDisplayDatas)
            {
                // If there is no preferred-seat player, the comparison is against null and is
                // false for any player with a nickname.
                bool shouldShowStatsForHero = displayData.Player.Nickname == hudData.PlayerOnPrefferedSeat?.Nickname;
                // When the previous state was the initial hand state, this is null, so every
                // player counts as changed on the first update after a hand starts.
                PlayerDynamicDisplayData? previousDisplayData =
                    _previousHudData.IsInitialHandState
                        ? null
                        : _previousHudData.PlayerDynamicDisplayDatas?.FirstOrDefault(
                            d => Equals(d.Player, displayData.Player))
                ;
                
                if(!_statisticsViewContext.IsRestrictionsApplied && _statisticsViewContext.IsDynamicHudEnabled)
                {
                    // A change removes the player's items whose dynamic options no longer hit and
                    // adds the items that now qualify; the event is published after that.
                    if(previousDisplayData == null || !displayData.Equals(previousDisplayData))
                    {
                        OnDynamicDisplayDataChanged(displayData);
                        DisplayDataChangedEventAggregator.Publish(displayData);
                    }
                }
                
                if(!_statisticsViewContext.IsStatisticsProhibited)
                {
                    // Fold hiding applies to every non-live hand, and to live or unverified live
                    // hands only when the hero is in the hand.
                    if(!(_lastHudData.Hand.IsLive || _lastHudData.Hand.IsLiveUnverified) || _lastHudData.Hand.HasHero)
                    {
                        // && binds tighter than ||: this reads as (player folded and
                        // hide-if-folded) or (hero folded and hide-if-hero-folded and not
                        // replayer).
                        if(displayData.IsFolded && ConfigHudGeneral.I.HideHudIfFolded //hide hud on player fold
                           || displayData.IsHeroFolded && ConfigHudGeneral.I.HideHudIfHeroFolded && !_statisticsViewContext.IsReplayer) //hide huds when hero folds, but not in replayer, so user can view player stats
                        {
                            // Materialized with ToList because the loop removes entries from
                            // Children.
                            List<StatPageItemViewLogical> newPageItems = Children.OfType<StatPageItemViewLogical>().Where(t => t.Player.Equals(displayData.Player)).ToList();
                            foreach(StatPageItemViewLogical pageItem in newPageItems)
                            {
                                var gridLogical = pageItem.FirstChild;
                                if(gridLogical is StatsTableViewLogical tableView)
                                {
                                    // Tables that still have cells to show after a fold are
                                    // collapsed instead of removed.
                                    if(tableView.HasCellsToShowAfterFold())
                                        tableView.OnPlayerFolded();
                                    else
                                        Children.Remove(pageItem);
                                }
                                else
                                    Children.Remove(pageItem);
                            }

                            //request update
                            if(newPageItems.Count > 0)
                                RequiresUpdate = true;
                        }
                    }
                }

                // The rest of the loop runs only in the replayer, for players not folded, while
                // hide-if-folded is on; it restores items that a fold removed or collapsed.
                if(!_statisticsViewContext.IsReplayer || displayData.IsFolded || !ConfigHudGeneral.I.HideHudIfFolded)
                    continue;

                // Reuses the context of an existing item for this player, which keeps that
                // player's table-stats mode; it clones the shared context only when the player has
                // no item.
                StatisticsViewContext statisticsViewContext = GetTableStatsOrCloneStatsViewContextForStatsViewData(displayData.Player.Nickname)
                    ?? _statisticsViewContext.Clone().WithPlayer(displayData.Player).TableStatsMode(hudData.IsInTableStatsMode(displayData.Player.Nickname));
                StatisticsViewData statisticsViewData = GetStatisticsViewData(hudData.Hand.FindPlayer(displayData.Player.Nickname), hudData, statisticsViewContext.IsTableStatsMode);

                // Flattens every stat page of the popup profile into one list of candidate items.
                foreach(StatPageItem statPageItem in hudData.HudProfile.Popup.StatPages.SelectMany(t => t.StatPageItems).ToList())
                {
                    // For the preferred-seat player, only hero items are considered, and none at
                    // all in the replayer.
                    if(shouldShowStatsForHero)
                    {
                        if(!statPageItem.ShowOnHero())
                            continue;

                        if(_statisticsViewContext.IsReplayer) 
                            continue;
                    }

                    if(statisticsViewContext.IsStatisticsProhibited && !statPageItem.ShouldBeShownIfStatisticsProhibited) 
                        continue;

                    // In the initial hand state, an item with display options is kept only if
                    // HitsOnHandStart passes; mid-hand, both HitsInitialOptions and
                    // HitsDynamicOptions must pass. Items without options always go on.
                    if(statPageItem.DisplayOptions != null
                       && !(hudData.Hand.IsInInitialState && DisplayOptionsHelper.HitsOnHandStart(hudData.Hand, statisticsViewData.PlayerInHand, hudData.PlayerOnPrefferedSeat, statPageItem.DisplayOptions, statisticsViewData.HandsCount, !statisticsViewData.IsReg, statisticsViewData.GameTypeStatData, statPageItem.ContentFilterId ?? 0)))
                    {
                        if(hudData.Hand.IsInInitialState)
                            continue;

                        if(!DisplayOptionsHelper.HitsInitialOptions(hudData.Hand, statisticsViewData.PlayerInHand, hudData.PlayerOnPrefferedSeat, statPageItem.DisplayOptions, statisticsViewData.HandsCount, !statisticsViewData.IsReg, statisticsViewData.GameTypeStatData, statPageItem.ContentFilterId ?? 0))
                            continue;
                    
                        if(!DisplayOptionsHelper.HitsDynamicOptions(statPageItem.DisplayOptions, hudData.PlayerDynamicDisplayDatas.FirstOrDefault(d => d.Player.Nickname == displayData.Player.Nickname)))
                            continue;
                    }
                    
                    // Matches by the same StatPageItem instance and player, so one item can have a
                    // view for each player.
                    StatPageItemViewLogical? statPageItemViewLogical = Children.OfType<StatPageItemViewLogical>().FirstOrDefault(t => t.StatPageItem == statPageItem && Equals(t.Player, displayData.Player));

                    // A missing view is created at its seat position, and the layout is flagged
                    // for refresh.
                    if(statPageItemViewLogical == null)
                    {
                        AddStatPageItem(statPageItem, statisticsViewData.PlayerInHand, hudData, statisticsViewData, statisticsViewContext);

                        //request update
                        RequiresUpdate = true;
                        continue;
                    }

                    if(!(statPageItemViewLogical.FirstChild is StatsTableViewLogical statsTableViewLogical))
                        continue;

                    // Only tables that lost cells to an earlier fold are rolled back; views
                    // already showing in full stay as they are.
                    if(!statsTableViewLogical.HasRemovedCellsDueToPlayerFold)
                        continue;

                    statsTableViewLogical.OnPlayerFoldRollback(displayData);
                }
            }

            //update stacksize for all players
            foreach(PlayerInHand player in hudData.Hand.Players)
                PlayerStacksizeDataChangedEventAggregator.OnStacksizeDataChanged(player, hudData.Hand.Room);

            LogHudInfo();
        }
        catch(Exception e)
        {
            LogSessions.Hud.LogExceptionUnique("in HudViewLogical.Update", e);
        }

        _session.LeaveMethod("HudViewLogical.Update");
    }

    /// <summary>
    /// In table-stats mode, reads the cached table statistics; a missing entry becomes an empty
    /// statistics object for the player, so counts and notes still resolve. Otherwise it reads the
    /// player's overall statistics.
    /// </summary>
    StatisticsViewData GetStatisticsViewData(PlayerInHand playerInHand, HudData hudData, bool isTableStatsMode)
    {
        NicknameRoom nicknameRoom = playerInHand.Nickname.ToNicknameRoom(hudData.Hand.Room);
        // Notes are fetched twice below: once for display and once to derive the filter ids that
        // have notes.
        PlayerStatisticsData psd = isTableStatsMode
            ? _tablesPsdCache.FindPsd(new TablePsdCacheId() {TableHwnd = hudData.TableHwnd, IsZoom = hudData.GameType.IsZoom}, playerInHand.Nickname) ?? new PlayerStatisticsData() {Player = nicknameRoom}
            : _playerStatisticsProvider.GetPsd(nicknameRoom);

        return new StatisticsViewData
        {
            Psd = psd,
            HandsCount = psd.GetHandsCount(hudData.Hand.GameTypeOption.Id),
            GameTypeStatData = psd.GetGameTypeDataFull(hudData.Hand.GameTypeOption.Id),
            CurrentHand = hudData.Hand,
            GameTypeOption = hudData.Hand.GameTypeOption,
            NoteGroups = _noteGroups,
            PlayerNotes = _playerNotesProvider.GetNotes(nicknameRoom),
            FilterIdsWithNotes = _playerNotesProvider.GetNotes(nicknameRoom).GetFilterIdsWithNotes(),
            PlayerInHand = playerInHand,
            PlayerDynamicDisplayData = hudData.PlayerDynamicDisplayDatas?.FirstOrDefault(d =>
                d.Player.Nickname == playerInHand.Nickname
            ),
        };
    }
    
    /// <summary>
    /// Validates input, rotates the seat by Offset, and positions the new view by its top-left
    /// margin; the stored HudDeltaParams let OnTableSizeChanged move it later.
    /// </summary>
    void AddStatPageItem(StatPageItem statPageItem, PlayerInHand? player, HudData hudData, StatisticsViewData statisticsViewData, StatisticsViewContext statisticsViewContext)
    {
        if(statPageItem == null)
            throw new ArgumentNullException(nameof(statPageItem));

        if(player == null)
            throw new ArgumentNullException(nameof(player));

        if(hudData == null)
            throw new ArgumentNullException(nameof(hudData));

        if(hudData.Hand == null)
            throw new ArgumentNullException($"{nameof(hudData)}.{nameof(hudData.Hand)}");

        // Without a table area no position can be computed, so the item is skipped with a warning
        // instead of throwing.
        if(_hudArea == null)
        {
            LogSessions.Hud.LogWarning($"Failed to add statpageitem \"{statPageItem.Content}\" for player \"{player.Nickname}\"(hand #{hudData.Hand.GameNumber}) because _hudArea (HudTableArea) is null in HudViewLogical.AddStatPageItem");
            return;
        }

        int seatNmb = SeatNmbHelper.Offset(player.SeatNmb, hudData.Hand.TableSize, Offset);
        // Stat items pass false for the final flag; showdown views pass true.
        var hudParams = new HudDeltaParams(hudData.Hand.Room, hudData.Hand.TableSize, hudData.GameType, seatNmb, statPageItem.IdInPage, _statisticsViewContext.IsReplayer, false);
        Point positionPoint = HudDeltaHelper.GetPosition(hudParams, _hudArea.PrescaledClientAreaSize, _hudArea.PrescaledGapX, _hudArea.PrescaledGapY);

        AddLogicalChild(new StatPageItemViewLogical(statPageItem, statisticsViewData, statisticsViewContext, hudParams)
            .WithMargin(positionPoint.X, positionPoint.Y, 0, 0)
            .AlignTopLeft()
        );
    }
    
    /// <summary>
    /// Adds a board view, using seat 0 and an empty id, and then one view per showdown seat; an
    /// empty seat list or a disabled last-showdown option adds nothing.
    /// </summary>
    void OnShowdownHudInfoChanged(ShowdownHudInfo info, HudData hudData, HudTableArea hudArea)
    {
        if(info.SeatInfos == null || info.SeatInfos.Count == 0)
            return;

        if(!ConfigHudGeneral.I.ShowLastShowdown)
            return;

        if(info.Board != null)
        {
            var hudParams = new HudDeltaParams(hudData.Hand.Room, hudData.Hand.TableSize, hudData.GameType, 0, Guid.Empty, false, true);
            Point boardPointOffset = HudDeltaHelper.GetPosition(hudParams, hudArea.PrescaledClientAreaSize, _hudArea.PrescaledGapX, _hudArea.PrescaledGapY);

            AddLogicalChild(new ShowdownHudBoardViewLogical(info.Board, _statisticsViewContext, hudParams)
                .WithMargin(boardPointOffset.X, boardPointOffset.Y, 0, 0)
                .AlignTopLeft());
        }

        foreach(ShowdownSeatHudInfo seatInfo in info.SeatInfos)
        {
            // Rotates seats so the hero sits at the configured preferred seat. For example, hero
            // seat 5 with preferred seat 1 gives an offset of 4; with no hero by config the offset
            // is 0.
            int seatOffset = info.Hand.HeroPlayerByConfig != null ? info.Hand.HeroPlayerByConfig.SeatNmb - ConfigRooms.I.GetPreferedSeat(hudData.Hand.TableSize, hudData.Hand.Room) : 0;
            var hudParams = new HudDeltaParams(hudData.Hand.Room, hudData.Hand.TableSize, hudData.GameType, SeatNmbHelper.Offset(seatInfo.SeatNmb, info.Hand.TableSize, seatOffset), Guid.Empty, false, true);
            Point seatPointOffset = HudDeltaHelper.GetPosition(hudParams, hudArea.PrescaledClientAreaSize, _hudArea.PrescaledGapX, _hudArea.PrescaledGapY);

            AddLogicalChild(new ShowdownHudSeatViewLogical(seatInfo.SeatNmb, _statisticsViewContext, hudParams, seatInfo)
                .WithMargin(seatPointOffset.X, seatPointOffset.Y, 0, 0)
                .AlignTopLeft());
        }
    }
    
    /// <summary>
    /// Re-checks the config before delegating and builds on the last state passed to Update.
    /// </summary>
    public void HandleShowdownHudInfoChanged(ShowdownHudInfo info)
    {
        if(info == null)
            throw new ArgumentNullException(nameof(info));

        if (!ConfigHudGeneral.I.ShowLastShowdown)
            return;
        
        OnShowdownHudInfoChanged(info, _lastHudData, _hudArea);
        RequiresUpdate = true;
    }

    /// <summary>
    /// Does nothing for the preferred-seat player, for prohibited statistics or when dynamic HUD is
    /// off; otherwise it first drops items that now fail their dynamic options and then adds items
    /// that newly qualify.
    /// </summary>
    public void OnDynamicDisplayDataChanged(PlayerDynamicDisplayData displayData)
    {
        if(_lastHudData.PlayerOnPrefferedSeat?.Nickname == displayData.Player.Nickname) return;
        if(_statisticsViewContext.IsStatisticsProhibited) return;
        if(!_statisticsViewContext.IsDynamicHudEnabled) return;
        StatisticsViewContext playerHudStatisticsViewContext = GetTableStatsOrCloneStatsViewContextForStatsViewData(displayData.Player.Nickname)
            ?? _statisticsViewContext.Clone().WithPlayer(displayData.Player).TableStatsMode(_lastHudData.IsInTableStatsMode(displayData.Player.Nickname));

        // Items without display options never fail a dynamic check, so they are never removed
        // here.
        var statPageItems = Children
            .OfType<StatPageItemViewLogical>()
            .Where(t => object.Equals(t.Player, displayData.Player) 
                        && t.StatPageItem.DisplayOptions != null 
                        && !DisplayOptionsHelper.HitsDynamicOptions(t.StatPageItem.DisplayOptions, displayData))
            .ToList();
        
        //remove items and update
        statPageItems.ForEach(RemoveStatPageItem);

        if(statPageItems.Count > 0)
            RequiresUpdate = true;

        PlayerInHand playerInHand = _lastHudData.Hand.FindPlayer(displayData.Player.Nickname);
        // Compared by reference, so only the same PlayerInHand instance from the current hand
        // counts as the hero; that player gets no new items.
        if(_lastHudData.Hand.HeroPlayerByConfig != null && ReferenceEquals(_lastHudData.Hand.HeroPlayerByConfig, playerInHand))
            return;

        // Missing statistics give a hand count of 0 and null game-type data for the option checks.
        PlayerStatisticsData? psd = _playerStatisticsProvider.GetPsd(displayData.Player);
        int handsCount = psd?.GetHandsCount(_lastHudData.Hand.GameTypeOption.Id) ?? 0;
        GameTypeStatData? gameTypeStatData = psd?.GetGameTypeDataFull(_lastHudData.Hand.GameTypeOption.Id);

        foreach(StatPageItem statPageItem in _lastHudData.HudProfile.Popup.StatPages.SelectMany(t => t.StatPageItems)
                    .Where(t => ShouldAddStatPageItemOnDynamicDisplayDataChanged(t, displayData, playerInHand, handsCount, gameTypeStatData)))
        {
            AddStatPageItem(statPageItem, playerInHand, _lastHudData, GetStatisticsViewData(playerInHand, _lastHudData, playerHudStatisticsViewContext.IsTableStatsMode), playerHudStatisticsViewContext);

            //request update
            RequiresUpdate = true;
        }
    }

    /// <summary>
    /// With display options, an item qualifies if it can miss at hand start but hit on action, or
    /// if in the replayer it hides on fold or the player is unfolded with hide-if-folded on. Both
    /// dynamic and initial options must then hit. Without options, only the replayer case for an
    /// unfolded player with hide-if-folded qualifies.
    /// </summary>
    bool ShouldAddStatPageItemOnDynamicDisplayDataChanged(StatPageItem statPageItem, PlayerDynamicDisplayData displayData, PlayerInHand playerInHand, int handsCount, GameTypeStatData? gameTypeStatData)
    {
        DisplayOptions displayOptions = statPageItem.DisplayOptions;
        bool hits;

        if(displayOptions != null)
        {
            hits = (displayOptions.CanMissOnStartButHitOnAction()
                    || _statisticsViewContext.IsReplayer && (displayOptions.HideWhenPlayerFolded || ConfigHudGeneral.I.HideHudIfFolded && !displayData.IsFolded))
                   && DisplayOptionsHelper.HitsDynamicOptions(displayOptions, displayData)
                   && DisplayOptionsHelper.HitsInitialOptions(_lastHudData.Hand, playerInHand, _lastHudData.PlayerOnPrefferedSeat, displayOptions, handsCount, !playerInHand.IsReg, gameTypeStatData, statPageItem.ContentFilterId ?? 0);
        }
        else
            hits = _statisticsViewContext.IsReplayer && ConfigHudGeneral.I.HideHudIfFolded && !displayData.IsFolded;

        if(!hits)
            return false;

        // Rejects an item whose IdInPage already has a view for this player, so repeated changes
        // never add duplicates.
        return !Children
            .OfType<StatPageItemViewLogical>()
            .Any(t => t.StatPageItem.IdInPage == statPageItem.IdInPage && t.Player.Equals(displayData.Player));
    }
    
    /// <summary>
    /// Rebuilds every existing view of the player with statistics for the new mode, keeping each
    /// view's own context; nothing happens if the player has no views or is not in the last hand.
    /// </summary>
    public void HandleTableStatsModeSwitch(string nickname, bool isTableStatsActivated)
    {
        if(nickname == null) throw new ArgumentNullException(nameof(nickname));
        if(_statisticsViewContext.IsStatisticsProhibited) return;

        List<StatPageItemViewLogical> statPageItems = Children
            .OfType<StatPageItemViewLogical>()
            .Where(t => t.Player.Nickname == nickname)
            .ToList();

        if(statPageItems.Count <= 0) return;

        PlayerInHand? playerInHand = _lastHudData.Hand.FindPlayer(nickname);
        if(playerInHand == null) return;

        foreach(StatPageItemViewLogical statPageItem in statPageItems)
        {
            // The old view is removed first; AddStatPageItem then recomputes the position from the
            // seat and the current Offset.
            RemoveLogicalChild(statPageItem);
            AddStatPageItem(statPageItem.StatPageItem, playerInHand, _lastHudData, GetStatisticsViewData(playerInHand, _lastHudData, isTableStatsActivated), statPageItem.Context);
        }

        //request update
        RequiresUpdate = true;
    }

    /// <summary>
    /// Searches the direct children of each stat page item for a table view whose table equals the
    /// argument by ==; returns null when none matches.
    /// </summary>
    public StatsTableViewLogical? FindStatsTableViewLogical(StatsTable? statsTable)
    {
        return
            Children
                .OfType<StatPageItemViewLogical>()
                .SelectMany(t => t.Children)
                .OfType<StatsTableViewLogical>()
                .FirstOrDefault(t => t.StatTable == statsTable);
    }
    
    /// <summary>
    /// Stat items and menus get positions recomputed from their stored HudDeltaParams; any other
    /// child keeps the default offset and lands at 0,0. Failures are logged and not rethrown.
    /// </summary>
    public void OnTableSizeChanged(HudTableArea hudArea)
    {
        try
        {
            foreach(FrameworkElementLogical child in Children)
            {
                Point offset = default;

                if(child is StatPageItemViewLogical statPageItemViewLogical)
                    offset = HudDeltaHelper.GetPosition(statPageItemViewLogical.HudDeltaParams, hudArea.PrescaledClientAreaSize, hudArea.PrescaledGapX, hudArea.PrescaledGapY);
                else if(child is HudMenuLogical hudMenuLogical)
                    offset = HudDeltaHelper.GetPosition(hudMenuLogical.HudDeltaParams, hudArea.PrescaledClientAreaSize, hudArea.PrescaledGapX, hudArea.PrescaledGapY);

                child.Margin = new Thickness(offset.X, offset.Y, 0, 0);
                // Copies the margin to the existing WPF element as well, so the visual moves
                // without rebuilding the root view.
                child.RootView.Margin = child.Margin;
            }
        }
        catch(Exception e)
        {
            LogSessions.Main.LogExceptionUnique("in HudViewLogical.OnTableSizeChanged", e);
        }
    }
    
    public override FrameworkElement GetRootView()
    {
        var rootGrid = base.GetRootView();
        // Makes WPF align element edges to device pixels, which keeps thin HUD borders and text
        // sharp.
        rootGrid.SnapsToDevicePixels = true;
        return rootGrid;
    }

    /// <summary>
    /// Returns the context of the first view found for the nickname, or null, in which case callers
    /// clone the shared context.
    /// </summary>
    StatisticsViewContext? GetTableStatsOrCloneStatsViewContextForStatsViewData(string nickname)
    {
        StatPageItemViewLogical? target = Children
            .OfType<StatPageItemViewLogical>()
            .FirstOrDefault(t => t.Player.Nickname == nickname);

        if(target == null)
            return null;

        return target.Context;
    }

    /// <summary>
    /// Collapses a table that keeps cells after a fold and removes everything else; the child is
    /// marked removed from the visual tree in both cases.
    /// </summary>
    void RemoveStatPageItem(FrameworkElementLogical child)
    {
        if(child.FirstChild is StatsTableViewLogical tableStats)
        {
            if(tableStats.HasCellsToShowAfterFold())
                tableStats.OnPlayerFolded();
            else
                Children.Remove(child);
        }
        else
            Children.Remove(child);

        child.IsRemovedFromVisualTree = true;
    }

    //for debug only
    void LogHudInfo()
    {
        // Does all its work only while the session logger is on: first it lists visible items
        // grouped by nickname, then it dumps the cell text of each player's stats tables.
        if(_session.IsOn())
        {
            var dictionary = new Dictionary<string, List<StatPageItemViewLogical>>(); //key -- player nickname
            foreach(StatPageItemViewLogical child in Children.OfType<StatPageItemViewLogical>())
                dictionary.AddOrAddToList(child.Player.Nickname, child);

            var listViewerContext = new InspectorViewerContext();

            foreach(KeyValuePair<string, List<StatPageItemViewLogical>> pair in dictionary)
            {
                listViewerContext.StartGroup(pair.Key);
                foreach(StatPageItemViewLogical row in pair.Value)
                    listViewerContext.AppendKeyValue(row.StatPageItem.IdInPage.ToString(), $"Position = {row.Margin}, Content = {row.StatPageItem.Content}");
            }

            _session.LogCustomContext("Visible StatPageItems", LogEntryType.Text, listViewerContext);

            _lastHudData.Hand.Players.ForEach(player =>
            {
                // Disposed at the end of each player's iteration, after its log entry is written.
                using var viewerContext = new DataViewerContext();

                foreach(var item in Children.OfType<StatPageItemViewLogical>().Where(t => t.Player.Nickname == player.Nickname && t.StatPageItem.Content is StatsTable))
                {
                    viewerContext.AppendLine("*****" + item.StatPageItem.IdInPage + "*******");
                    // Content of type StatsTable is taken to mean the first child is a
                    // StatsTableViewLogical.
                    viewerContext.AppendText(item.FirstChild.Cast<StatsTableViewLogical>().GetCellsString());
                    viewerContext.AppendLine(" ");
                    viewerContext.AppendLine(" ");
                }

                _session.LogCustomContext("VisibleStatsTables[" + player.Nickname + "]", LogEntryType.Text, viewerContext);
            });
        }
    }
}
