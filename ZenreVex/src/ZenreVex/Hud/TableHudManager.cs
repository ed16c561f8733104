/*
 * Drives the HUD for one poker table. Incoming hands, either from dynamic message sequences or
 * from auto-imported histories, are filtered, turned into HudData by HudDataHelper, and then
 * either create the HUD on first use or update it. A new game number goes through
 * UpdateHudForNewHand, and later actions in the same game go through UpdateHudForHand; both do
 * nothing until CreateHud has set IsHudCreated. The hand handlers share per-table progress
 * (message index, game numbers, table-stats players, current HudData) under _syncLock, and view
 * work is dispatched to the UI thread and waited on. Profile or game type switches rebuild HudData
 * from the current hand, and Dispose stops further handling.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using ClientServerCommon;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Entities;
using ZenreVex.Hud.Entities;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
  public partial class TableHudManager : ISwitchProfileDialogObserver, IDisposable
  {
    /// <summary>
    /// Taken by HandleDynamicHand, OnHandAutoImported, HandleTableStatsModeSwitch and Dispose, so
    /// hand processing, stats-mode switches and disposal never interleave.
    /// </summary>
    private readonly object _syncLock;
    /// <summary>
    /// IndexOnTable of the last accepted non-live message. Older sequences are dropped, and live
    /// hands reset it to 0.
    /// </summary>
    private int _lastProcessedMessageIndex;
    /// <summary>
    /// Game number of the last dynamic hand that took the new-hand path. A different number sends
    /// the next hand to CreateHud or UpdateHudForNewHand.
    /// </summary>
    private long _lastGameNumber;
    public FrameworkElement HudView;
    public Grid RootGrid;
    private readonly IRegHelper _reghelper;
    private readonly TableDynamicHandsFlow _dynamicHandsAndFlowDecorator;
    private readonly TablesPsdCache _statsDependantDataHolder;
    /// <summary>
    /// Set by CreateHud when the stake check stops HUD creation.
    /// </summary>
    private bool _outOfStakes;
    private HudViewLogical HudViewLogical;
    private TableHudViewManager _tableHudViewManager;
    private bool IsDisposed;
    public bool IsReplayer;
    public bool IsHudCreated;
    /// <summary>
    /// Nicknames switched into table-stats mode. A ToList copy is handed to each HudData so that
    /// HudData never holds this live list.
    /// </summary>
    private List<string> _playersInTableStatsMode;
    /// <summary>
    /// One converter per side software, created lazily by GetHandFromMessageProvider, which locks
    /// on this dictionary.
    /// </summary>
    private readonly Dictionary<SideSoftware, HandFromMessageManager> _handFromMessageManagers;
    public SessionAdvanced Log;
    /// <summary>
    /// Game number of the last auto-imported hand that reached create/update. Stays null until the
    /// first one.
    /// </summary>
    private long? _lastAutoImportHandId;

    public IntPtr TableHwnd { get; set; }

    public Rooms Room { get; set; }

    public HudData CurrentHudData { get; private set; }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void HandleDynamicMsg(DynamicMessagesSequence msg)
    {
      // Checked before any logging or conversion; HandleDynamicHand checks again under the lock.
      if (IsDisposed) return;
      Log.EnterMethod($"TableHudManager.HandleDynamicMsg {msg.IndexString}");
      var sw = Stopwatch.StartNew();

      Hand hand = null;
      try
      {
        // If Process throws after GetHand returned, hand is still non-null and is passed on to
        // HandleDynamicHand anyway.
        hand = GetHandFromMessageProvider(msg.SideSoftware).GetHand(msg);
        hand.Process(_reghelper);
      }
      catch (Exception ex)
      {
        Log.LogException("Exception in THM.HandleDynamicMsg", ex);
      }

      if (hand == null)
      {
        Log.LogError("hand in null in THM.HandleDynamicMsg");
      }
      else
      {
        HandleDynamicHand(hand);
      }

      sw.Stop();
      Log.LeaveMethod($"TableHudManager.HandleDynamicMsg {msg.IndexString} {sw.ElapsedMilliseconds}ms");
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void HandleDynamicHand(Hand hand)
    {
      try
      {
        lock (_syncLock)
        {
          Log.LogMessage($"Enter THM.HandleDynamicHand.lock for #{hand.DynamicMessage?.IndexOverall}");

          // Re-checked inside the lock because Dispose may have run while this thread waited for
          // it.
          if (IsDisposed) return;

          // Only live hands may lack a DynamicMessage. The exception thrown here is caught by the
          // outer catch and only logged.
          if (!hand.IsLive && hand.DynamicMessage == null)
          {
            throw new ArgumentException("hand.DynamicMessage is null");
          }

          // The comparison is strict: with _lastProcessedMessageIndex 7, index 5 is skipped and
          // index 7 is accepted again.
          if (!hand.IsLive && hand.DynamicMessage.IndexOnTable < _lastProcessedMessageIndex)
          {
            Log.LogWarning($"Skipping messagesSequence because older sequence has been already processed\r\nmsg.IndexOnTable={hand.DynamicMessage.IndexOnTable}\r\n_lastProcessedMessageIndex={_lastProcessedMessageIndex}\r\n{hand.DynamicMessage}");
            return;
          }

          _lastProcessedMessageIndex = hand.IsLive ? 0 : (hand.DynamicMessage?.IndexOnTable ?? 0);

          // Both branches receive the nicknames currently seated. Anonymous tables remove the
          // players who left, while named tables go through CheckLeavedPlayers.
          if (hand.IsAnonimousTable)
          {
            _statsDependantDataHolder.RemoveLeavedPlayers(TableHwnd, hand.Players.ToList(x => x.Nickname));
          }
          else
          {
            _statsDependantDataHolder.CheckLeavedPlayers(TableHwnd, hand.Players.ToList(x => x.Nickname));
          }

          // This returns before OnDynamicHandReceived, so the flow decorator never sees zoom hands
          // after the hero folded.
          if (hand.IsZoom && hand.HeroPlayerByConfig != null && hand.HeroPlayerByConfig.IsFolded)
            return;

          // Once the hero's fold is recorded for the current game, every later message of that
          // game is ignored.
          if (_dynamicHandsAndFlowDecorator.СurrentGamenumber == hand.GameNumber && _dynamicHandsAndFlowDecorator.IsHerosFoldHappened)
            return;

          _dynamicHandsAndFlowDecorator.OnDynamicHandReceived(hand);

          // When this option is on, processing continues only when the hero is next to act. In the
          // initial state that means being the first player to act; otherwise it means being
          // NextPlayerToAct of the last action.
          if (ConfigHudGeneral.I.UpdateHudOnlyOnHerosAction)
          {
            if ((hand.IsInInitialState && hand.FirstPlayerToAct != hand.HeroPlayerByConfig)
                || (!hand.IsInInitialState && hand.LastAction?.NextPlayerToAct != hand.HeroPlayerByConfig))
            {
              return;
            }
          }

          if (hand.HeroPlayerSitOuted != null)
            return;

          // New game: build start-of-hand data for initial or live-unverified hands, and action
          // data otherwise.
          if (hand.GameNumber != _lastGameNumber)
          {
            HudData newHud;
            if (hand.IsInInitialState || hand.IsLiveUnverified)
              newHud = HudDataHelper.GetHudDataOnHandStart(hand, HandSources.Dynamic, hand.HeroPlayer, Log, _playersInTableStatsMode.ToList());
            else
              newHud = HudDataHelper.GetHudDataOnActionInHand(hand, HandSources.Dynamic, hand.HeroPlayer, Log, _playersInTableStatsMode.ToList());
            newHud.TableHudManager = this;

            if (!IsHudCreated)
            {
              CreateHud(newHud);
            }
            else
            {
              UpdateHudForNewHand(newHud);
            }
            // Recorded even when CreateHud returned without creating a HUD. Further messages of
            // this game then reach UpdateHudForHand, which ignores them until IsHudCreated is
            // true.
            _lastGameNumber = hand.GameNumber;
          }
          else
          {
            // Unverified live hands only act on the new-game path.
            if (hand.IsLiveUnverified) return;
            var hudData = HudDataHelper.GetHudDataOnActionInHand(hand, HandSources.Dynamic, hand.HeroPlayer, Log, _playersInTableStatsMode.ToList());
            if (hudData != null)
            {
              hudData.TableHudManager = this;
              UpdateHudForHand(hudData);
            }
          }
        }
      }
      catch (Exception ex)
      {
        Log.LogException("in TableHudManager.HandleDynamicHand", ex);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnHandAutoImported(Hand hand)
    {
      Log.EnterMethod("TableHudManager.OnHandAutoImported");
      lock (_syncLock)
      {
        // Renames the log session after the table, except in the replayer.
        if (Log.Name != hand.TableName && !string.IsNullOrWhiteSpace(hand.TableName) && !IsReplayer)
          Log.Name = hand.TableName;

        // Example: with 105 recorded, hand 103 is skipped and 105 passes. This check runs before
        // the disposal check.
        if (_lastAutoImportHandId != null && _lastAutoImportHandId > hand.GameNumber)
        {
          Log.LogMessage($"Skipping updating hud for auto imported hand #{hand.GameNumber} because HUD at this table has been updated for hand with bigger gamenumber #{_lastAutoImportHandId}");
          Log.LeaveMethod("TableHudManager.OnHandAutoImported");
          return;
        }

        Log.LogMessage($"Entered lock in OnHandAutoImported hand#{hand.GameNumber}");

        if (IsDisposed)
        {
          Log.LeaveMethod("TableHudManager.OnHandAutoImported");
          return;
        }

        // Auto-imported hands always use the start-of-hand HudData.
        var newHudData = HudDataHelper.GetHudDataOnHandStart(hand, HandSources.AutoImport, hand.HeroPlayer, Log, _playersInTableStatsMode.ToList());
        if (newHudData == null)
        {
          Log.LeaveMethod("TableHudManager.OnHandAutoImported");
          return;
        }

        newHudData.TableHudManager = this;

        if (newHudData.Hand.IsAnonimousTable)
        {
          _statsDependantDataHolder.RemoveLeavedPlayers(TableHwnd, hand.Players.ToList(x => x.Nickname));
        }
        else
        {
          _statsDependantDataHolder.CheckLeavedPlayers(TableHwnd, hand.Players.ToList(x => x.Nickname));
        }

        if (!IsHudCreated)
        {
          CreateHud(newHudData);
        }
        else
        {
          UpdateHudForNewHand(newHudData);
        }

        {
          // Updated after create/update whatever CreateHud decided.
          _lastAutoImportHandId = hand.GameNumber;
        }
      }
      Log.LeaveMethod("TableHudManager.OnHandAutoImported");
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void HandleNewShowdownInfo(ShowdownHudInfo info)
    {
      // Unlike the hand handlers, this runs without _syncLock.
      if (info == null)
        throw new ArgumentNullException(nameof(info));

      Log.EnterMethod("TableHudManager.HandleNewShowdownInfo");

      // Nothing happens until a HudViewLogical exists. Storing the info in CurrentHudData lets
      // UpdateHudForNewHand carry it into the next data.
      if (HudViewLogical != null)
      {
        HudViewLogical.HandleShowdownHudInfoChanged(info);
        CurrentHudData.ShowdownHudInfo = info;

        // The logical view decides whether the showdown info needs a redraw.
        if (HudViewLogical.RequiresUpdate)
          UpdateHudForHand(CurrentHudData);
      }

      Log.LeaveMethod("TableHudManager.HandleNewShowdownInfo");
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void HandleTableStatsModeSwitch(string nickname, bool isTableStatsModeActivated)
    {
      lock (_syncLock)
      {
        if (isTableStatsModeActivated)
        {
          // Adding is duplicate-free, and removing a name that is absent is allowed.
          _playersInTableStatsMode.AddIfNotContains(nickname);
        }
        else
        {
          _playersInTableStatsMode.RemoveIfExists(nickname);
        }

        CurrentHudData.PlayersInTableStatsMode = _playersInTableStatsMode.ToList();

        if (HudViewLogical != null)
        {
          HudViewLogical.HandleTableStatsModeSwitch(nickname, isTableStatsModeActivated);
        }
        // The predicate is evaluated against CurrentHudData as it stands when the view manager
        // calls it.
        _tableHudViewManager.OnHandUpdate(() => MustUpdateHud(CurrentHudData));
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CreateHud(HudData hudData)
    {
      if (hudData.Hand.TableName != null && hudData.Hand.TableName != Log.Name)
        Log.Name = hudData.Hand.TableName;

      Log.EnterMethod($"TableHudManager.CreateHud {hudData.Hand.DynamicMessage?.IndexString}");
      Log.IncCounter("CreateHud calls");

      try
      {
        // The stake gate is skipped for PokerMaster, while a trial is active, and for replayer
        // hands.
        if (hudData.Hand.Room != Rooms.PokerMaster)
        {
          if (!(LicenseProvider.TrialInfoAnswer != null && LicenseProvider.TrialInfoAnswer.TrialInfo(LicenseProvider.Decryptor).IsActive)
              && hudData.HandSource != HandSources.Replayer)
          {
            var hand = hudData.Hand;
            var license = LicenseProvider.LicenseInfoAnswer?.SubscriptionInfo(LicenseProvider.Decryptor);
            // With an active, unexpired subscription, the limits come from it. Example: a no-limit
            // BBAmount of 0.5 gives 50, which is blocked if NlCashMaxBb is 25.
            if (license != null && license.IsActive && license.DateEnds > DateTime.Now)
            {
              bool isOutOfStakes = false;
              if (hand.IsTourney && hand.TournamentInfo.BuyIn * 100 > license.MaxBuyinInCents)
              {
                isOutOfStakes = true;
              }
              else if (!hand.IsTourney && hand.IsLimit && hand.BBAmount * 100 > license.LimCashMaxBb)
              {
                isOutOfStakes = true;
              }
              else if (!hand.IsTourney && !hand.IsLimit && hand.BBAmount * 100 > license.NlCashMaxBb)
              {
                isOutOfStakes = true;
              }

              if (isOutOfStakes)
              {
                Log.LogWarning($"Out of stakes : {(string.IsNullOrWhiteSpace(hand.HHString) ? hand.TableTitle : hand.HH.GetStrokes().FirstOrDefault())}");
                _outOfStakes = true;
                Log.LeaveMethod($"TableHudManager.CreateHud {hudData.Hand.DynamicMessage?.IndexString}");
                return;
              }
            }
            else
            {
              // Without such a subscription the fixed limits apply. Example: a no-limit BBAmount
              // of 0.25 gives 25, which is not above 25 and is allowed; 0.5 is blocked.
              if (hand.IsTourney && hand.TournamentInfo.BuyIn * 100 > 1300 ||
                  !hand.IsTourney && hand.IsLimit && hand.BBAmount * 100 > 200 ||
                  !hand.IsTourney && !hand.IsLimit && hand.BBAmount * 100 > 25)
              {
                Log.LogWarning($"Out of stakes : {(string.IsNullOrWhiteSpace(hand.HHString) ? hand.TableTitle : hand.HHString)}");
                _outOfStakes = true;
                Log.LeaveMethod($"TableHudManager.CreateHud {hudData.Hand.DynamicMessage?.IndexString}");
                return;
              }
            }
          }
        }

        // A null area means no HUD is built and IsHudCreated stays false, so the next new game
        // tries again.
        var prescaledClientArea = getClientAreaForHudCreation(hudData);
        if (prescaledClientArea.HasValue)
        {
          var hudTableArea = HudScaleHelper.GetHudTableArea(prescaledClientArea.Value);

          // The logical view, view manager and CurrentHudData are replaced before the UI call.
          // CurrentHudData therefore holds the new data even if Create fails.
          HudViewLogical = new HudViewLogical(hudData, hudTableArea, this);
          _tableHudViewManager = new TableHudViewManager();

          CurrentHudData = hudData;
          // Wait blocks the caller, which usually holds _syncLock, until the UI thread has
          // finished. IsHudCreated reflects whether Create threw.
          DispatcherHelper.Invoke(() =>
              {
                try
                {
                  _tableHudViewManager.Create(HudViewLogical, hudData, Log);
                  IsHudCreated = true;
                }
                catch (Exception ex)
                {
                  Log.LogExceptionUnique("Failed to create HDD in  _tableHudViewManager.Create", ex);
                  IsHudCreated = false;
                }
              })
            .Wait();
        }
      }
      finally
      {
        Log.LeaveMethod($"TableHudManager.CreateHud {hudData.Hand.DynamicMessage?.IndexString}");
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateHudForNewHand(HudData hudData)
    {
      Log.IncCounter("UpdateHudForNewHand calls");
      if (!IsHudCreated)
      {
        return;
      }

      // Without a client area the previous HUD data and view stay in place.
      var newHudPrescacedArea = getClientAreaForHudCreation(hudData);
      if (newHudPrescacedArea == null)
      {
        return;
      }

      var hudTableArea = HudScaleHelper.GetHudTableArea(newHudPrescacedArea.Value);

      // Showdown info is carried forward only when it belongs to the current hand and that hand is
      // dynamic.
      if (CurrentHudData.ShowdownHudInfo != null && CurrentHudData.Hand.GameNumber == CurrentHudData.ShowdownHudInfo.Hand.GameNumber)
      {
        if (CurrentHudData.Hand.IsDynamic)
          hudData.ShowdownHudInfo = CurrentHudData.ShowdownHudInfo;
      }

      CurrentHudData = hudData;
      // Each new hand gets a fresh HudViewLogical, and the view manager receives it together with
      // a MustUpdateHud predicate.
      HudViewLogical = new HudViewLogical(hudData, hudTableArea, this);
      DispatcherHelper.Invoke(() => _tableHudViewManager.OnNewHandReceived(HudViewLogical, hudData, () => MustUpdateHud(hudData))).Wait();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateHudForHand(HudData hudData)
    {
      Log.IncCounter("UpdateHudForHand calls");
      if (!IsHudCreated)
      {
        return;
      }

      // Same-hand updates reuse the existing HudViewLogical and update it in place.
      HudViewLogical.Update(hudData);
      CurrentHudData = hudData;

      DispatcherHelper.Invoke(() => _tableHudViewManager.OnHandUpdate(() => MustUpdateHud(hudData))).Wait();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool MustUpdateHud(HudData hudData)
    {
      // Returns true only when this option is off, the hand is dynamic and is not the flow
      // decorator's last hand, the hero's last action isn't a fold, and the source isn't the
      // replayer. Example: decorator on game 42, data for dynamic game 41 gives true.
      if (ConfigHudGeneral.I.UpdateHudOnlyOnHerosAction)
        return false;

      var lastDynamicHand = _dynamicHandsAndFlowDecorator.GetLastHand();
      var isLastDynamicHand = lastDynamicHand?.GameNumber == hudData.Hand.GameNumber;

      if (!isLastDynamicHand && hudData.Hand.IsDynamic && !hudData.Hand.IsLastActionHerosFold())
      {
        return hudData.HandSource != HandSources.Replayer;
      }
      return false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public HandFromMessageManager GetHandFromMessageProvider(SideSoftware sideSoftware)
    {
      var dict = _handFromMessageManagers;
      // Locks the dictionary rather than _syncLock, because HandleDynamicMsg calls this outside
      // the main lock.
      lock (dict)
      {
        if (dict.ContainsKey(sideSoftware))
        {
          return dict[sideSoftware];
        }
        else
        {
          // The converter is built with the room as it is at first use for this side software.
          var converter = new HandFromMessageManager(Room, sideSoftware, HeronameProviderFactory.GetHeronameProvider(this.Room)
            , TableTitleDataHelperFactory.GeTableTitleDataHelper(this.Room), VerifyTableTitleFactory.GetVerifyTableTitle(Room));
          dict.Add(sideSoftware, converter);
          return converter;
        }
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private Rect? getClientAreaForHudCreation(HudData hudData)
    {
      // Uses the window handle carried by hudData, not the TableHwnd property.
      var clientarea = WinApiHelper.GetClientArea(hudData.TableHwnd);
      if (clientarea == null)
      {
        var message = $"Can't show hud for table because WinApiHelper.GetWindowArea returned null in TableHudController.CreateHud";
        LogSessions.GetSession(hudData.Hand.TableName ?? "UnknownTableName").LogWarning(message);
        return null;
      }
      if (hudData.HandSource == HandSources.Replayer)
      {
        // Replayer windows lose the shadow margin and 30 units at the top. When a replayer hand is
        // loaded, the top-left corner is kept and the size is taken from that hand's ReplayerSize.
        var rectShiftedCaptureArea = clientarea.Value.SubsctractMargin(ObteTia.MaterialWindow.ShadowMarginShift).ExtentTop(-30);
        if (hudData.ReplayerViewModel?.CurrentHand == null)
          return rectShiftedCaptureArea;
        else
          return new Rect(rectShiftedCaptureArea.Left, rectShiftedCaptureArea.Top, hudData.ReplayerViewModel.CurrentHand.ReplayerSize.Width, hudData.ReplayerViewModel.CurrentHand.ReplayerSize.Height);
      }
      return clientarea;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Rect? GetTableClientArea()
    {
      Rect? clientarea = WinApiHelper.GetClientArea(TableHwnd);
      if (clientarea == null)
      {
        return null;
      }
      else
      {
        if (IsReplayer)
        {
          // Replayer areas shorter than 30 are rejected before the 30-unit top strip is removed.
          // Otherwise this mirrors getClientAreaForHudCreation, using IsReplayer and
          // CurrentHudData.
          if (clientarea.Value.Height < 30)
          {
            return null;
          }
          else
          {
            clientarea = clientarea
              .Value.SubsctractMargin(ObteTia.MaterialWindow.ShadowMarginShift)
              .ExtentTop(-30);
            if (CurrentHudData?.ReplayerViewModel?.CurrentHand == null)
              return clientarea;
            else
              return new Rect(clientarea.Value.Left, clientarea.Value.Top, CurrentHudData.ReplayerViewModel.CurrentHand.ReplayerSize.Width, CurrentHudData.ReplayerViewModel.CurrentHand.ReplayerSize.Height);
          }
        }
        return clientarea.Value;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Rect? GetTablePrescaleClientArea()
    {
      var clientarea = GetTableClientArea();
      if (clientarea == null)
      {
        return null;
      }
      // Returns only the prescaled part of the scaled table area.
      var info = HudScaleHelper.GetHudTableArea(clientarea.Value);
      return info.PrescaledClientArea;
    }

    #region ISwitchProfileDialogObserver

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnProfileSwitched(GameTypeOption gameType, int profileId)
    {
      // The chosen profile is written into the game type and the config is saved before the HUD is
      // rebuilt.
      gameType.HudProfileId = profileId;
      ConfigGameTypes.I.RequiresProfilesDialog = true;

      ConfigGameTypes.I.Save();

      //reload hud with new config data
      reloadHud(gameType, profileId);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnGameTypeSwitched(GameTypeOption gameType, int profileId)
    {
      // A game type not yet listed is put at the front of the previous-game-types list; Equals
      // decides whether it is already there.
      if (ConfigGameTypes.I.PreviousGameTypesInHud.Any(x => x.Equals(gameType)) == false)
        ConfigGameTypes.I.PreviousGameTypesInHud.InsertAndRefresh(0, gameType);
      ConfigGameTypes.I.Save();

      //reload hud with new config data
      reloadHud(gameType, profileId);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void reloadHud(GameTypeOption gameType, int profileId)
    {
      HudData newHudData = null;

      // Rebuilds from the current hand, source, preferred-seat player and replayer model, keeping
      // the hand's initial or in-action state.
      if (CurrentHudData.IsInitialHandState)
        newHudData = HudDataHelper.GetHudDataOnHandStart(CurrentHudData.Hand, CurrentHudData.HandSource, CurrentHudData.PlayerOnPrefferedSeat, Log, _playersInTableStatsMode.ToList(), null, CurrentHudData.ReplayerViewModel);
      else
        newHudData = HudDataHelper.GetHudDataOnActionInHand(CurrentHudData.Hand, CurrentHudData.HandSource, CurrentHudData.PlayerOnPrefferedSeat, Log, _playersInTableStatsMode.ToList(), null, CurrentHudData.ReplayerViewModel);

      if (newHudData != null)
      {
        // The rebuilt data gets the switched game type, profile entity and popup proxy.
        // UpdateHudForNewHand does nothing if the HUD was never created.
        newHudData.GameTypeOption = gameType;
        newHudData.HudProfile = profileId.GetEntity<HudProfile>();
        newHudData.HudPopupProxy = Workflow.Get<HudProfileProxyProvider>().GetProxy(profileId);
        newHudData.TableHudManager = this;
        UpdateHudForNewHand(newHudData);
      }
    }

    #endregion ISwitchProfileDialogObserver

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Dispose()
    {
      lock (_syncLock)
      {
        // Set under the lock so that handlers waiting on _syncLock return as soon as they enter.
        IsDisposed = true;
        Log?.LogMessage($"TableHudManager.Dispose");

        // The view manager is disposed through the dispatcher, waiting when an operation is
        // returned. The log session is then removed.
        var dispatcherOperation = DispatcherHelper.InvokeIfNotSTA(() =>
        {
          _tableHudViewManager?.Dispose();
        });
        dispatcherOperation?.Wait();
        if (Log != null)
          LogSessions.RemoveSession(Log);
      }
    }
  }
}
