/*
 * Routes incoming hands and dynamic message sequences to one TableHudManager per table window
 * handle, creating managers on demand and disposing them when a table closes. Every entry point
 * works under the shared _lock. Each one checks and fills _gameNumbers so that the methods here
 * publish DynamicNewHandReceived at most once per game number. Most per-table work is handed to a
 * background task so the lock is released quickly. The move handlers at the end store HUD position
 * deltas in ConfigHudDeltas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Threading;
using Common;
using static Common.Workflow;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Hud.Entities;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    public partial class HudManager
    {
        /// <summary>
        /// Keyed by table window handle. The code here reads and writes it only under _lock,
        /// because Dictionary is not thread-safe.
        /// </summary>
        public Dictionary<IntPtr, TableHudManager> TableHudManagers;

        /// <summary>
        /// Resolves a window handle for auto-imported hands that arrive with TableHwnd set to zero.
        /// </summary>
        private readonly IFindTable _findTable;

        /// <summary>
        /// Once any dynamic message from Pacific side software has arrived, auto-imported Pacific
        /// hands no longer take the routing branch in HandleHandAutoImported.
        /// </summary>
        private bool _isPacificValidated;

        /// <summary>
        /// Index of the last Party message handled. It starts at -1 so that index 0 passes the
        /// stale check.
        /// </summary>
        private int _lastPPMessage = -1;
        /// <summary>
        /// One lock guards the dictionary, the game number set and both flags.
        /// </summary>
        private readonly object _lock = new object();
        private IRegHelper _regHelper;
        private TablesPsdCache tablesPsdCache;

        private readonly HashSet<long> _gameNumbers = new HashSet<long>();

        /// <summary>
        /// Validates the sequence, makes sure a manager exists for its table and announces a new
        /// game number once. It then runs HandleDynamicMsg on a thread-pool task. Tasks started one
        /// after another are not guaranteed to run in that order, so two sequences for the same
        /// table may be handled out of order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnDynamicMessagesReceived(DynamicMessagesSequence msg)
        {
            LogSessions.Hud.EnterMethod($"HM.OnDynMsgRec #{msg?.IndexOverall}");
            try
            {
                // Both argument checks throw inside the try, so the catch below logs them and the
                // caller never sees an exception.
                if (msg == null)
                    throw new ArgumentNullException(nameof(msg));

                if (msg.TableHwnd == IntPtr.Zero)
                    throw new ArgumentException("msg.TableHwnd can't be zero");

                lock (_lock)
                {
                    LogSessions.Hud.LogMessage($"Entered lock HM.OnDynMsgRec #{msg.IndexOverall}");
                    TableHudManager tableHudManager = GetTableHudManager(msg.TableHwnd, msg.Room);
                    if (msg.SideSoftware.IsPacific())
                        _isPacificValidated = true;

                    if (!_gameNumbers.Contains(msg.GameNumber))
                    {
                        _gameNumbers.Add(msg.GameNumber);

                        EventAggregator.GetEvent<DynamicNewHandReceived>().Publish(new DynamicHandData(msg.GameNumber, msg.Room, msg.TableHwnd,
                            msg.SideSoftware));
                    }

                    tableHudManager.Log.LogMessage($"Starting task in  HM.OnDynMsgRec #{msg.IndexOverall}");
                    // The task captures the manager reference, so it keeps working even if
                    // OnTableClosed removes the manager from the dictionary meanwhile.
                    Task.Factory.StartNew(() =>
                    {
                        tableHudManager.Log.EnterThread($"{msg.SideSoftware.ToAbbr()}: {msg.IndexString}");
                        tableHudManager.HandleDynamicMsg(msg);
                        tableHudManager.Log.LeaveThread($"{msg.SideSoftware.ToAbbr()}: {msg.IndexString}");
                    });
                }
            }
            catch (Exception ex)
            {
                LogSessions.Hud.LogException($"in HudManager.OnDynamicMessagesReceived, {msg}\n\n{msg?.FirstMessage?.OriginalMessage}", ex);
            }
            LogSessions.Hud.LeaveMethod($"HM.OnDynMsgRec #{msg?.IndexOverall}");
        }

        /// <summary>
        /// Drops stale Party messages by index. For example, after index 7 has been handled, index
        /// 5 returns at once while index 7 or 8 is processed. There is no catch, so exceptions
        /// reach the caller, and the finally still logs the exit, including on the early return.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnPartyPokerDynamicHandReceived(Hand hand, int msgIndex)
        {
            LogSessions.Hud.EnterMethod($"OnPPDynHandRec #{msgIndex}");
            try
            {
                lock (_lock)
                {
                    LogSessions.Hud.LogMessage($"Entered lock in OnPPDynHandRec  #{msgIndex}");

                    if (msgIndex < _lastPPMessage)
                        return;

                    // The new-hand event below always carries SideSoftware.PartyCaption, whatever
                    // the hand's room.
                    TableHudManager tableHudManager = GetTableHudManager(hand.TableHwnd, hand.Room);

                    if (!_gameNumbers.Contains(hand.GameNumber))
                    {
                        EventAggregator.GetEvent<DynamicNewHandReceived>()
                            .Publish(
                                new DynamicHandData(hand.GameNumber, hand.Room, hand.TableHwnd, SideSoftware.PartyCaption
                                ));

                        _gameNumbers.Add(hand.GameNumber);
                    }

                    tableHudManager.Log.LogMessage($"Starting task in OnPPDynHandRec msg#{hand.DynamicMessage?.IndexOverall}");
                    Task.Factory.StartNew(() =>
                    {
                        tableHudManager.HandleDynamicHand(hand);
                    });

                    // The index is updated only after the task has been started. If anything above
                    // throws, the same index can be retried.
                    _lastPPMessage = msgIndex;
                }
            }
            finally
            {
                LogSessions.Hud.LeaveMethod("OnPPDynHandRec");
            }
        }

        /// <summary>
        /// Unlike the other entry points, it validates before logging and calls HandleDynamicHand
        /// synchronously under the lock. The caller blocks and the other entry points wait until
        /// the hand is handled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnLiveHandReceived(Hand hand)
        {
            if (hand == null)
                throw new ArgumentNullException(nameof(hand));

            if (hand.TableHwnd == IntPtr.Zero)
                throw new InvalidOperationException("TableHwnd should be known until HUD initiation.");

            LogSessions.Hud.EnterMethod("OnLiveHandReceived");
            try
            {
                lock (_lock)
                {
                    LogSessions.Hud.LogMessage("Entered lock in OnLiveHandReceived");
                    TableHudManager tableHudManager = GetTableHudManager(hand.TableHwnd, hand.Room);

                    if (!_gameNumbers.Contains(hand.GameNumber))
                    {
                        EventAggregator.GetEvent<DynamicNewHandReceived>()
                            .Publish(new DynamicHandData(hand.GameNumber, hand.Room, hand.TableHwnd, SideSoftware.PartyCaption
                            ));

                        _gameNumbers.Add(hand.GameNumber);
                    }

                    tableHudManager.HandleDynamicHand(hand);
                }
            }
            finally
            {
                LogSessions.Hud.LeaveMethod("OnLiveHandReceived");
            }
        }

        /// <summary>
        /// Does nothing unless auto import is running. A hand takes the first branch when its game
        /// number is new, it has a hero, it is not zoom, and it is not a Pacific hand arriving
        /// after Pacific dynamic messages. Otherwise a non-zoom hero hand that shows some
        /// opponent's cards only updates showdown info on an existing manager.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void HandleHandAutoImported(Hand hand)
        {
            if (!AutoImportWorker.IsStarted)
                return;

            LogSessions.Hud.EnterMethod("HM.OnHandAI");
            try
            {
                lock (_lock)
                {
                    LogSessions.Hud.LogMessage($"Enter lock in HM.OnHandAI #{hand.GameNumber}");
                    if (!_gameNumbers.Contains(hand.GameNumber) && hand.HasHero && !hand.IsZoom
                        && (hand.Room != Rooms.Pacific || !_isPacificValidated))
                    {
                        // The resolved handle is written back onto the hand, so later steps and
                        // the background task see it.
                        IntPtr tableHwnd = hand.TableHwnd == IntPtr.Zero ? _findTable.FindTable(hand) : hand.TableHwnd;
                        if (tableHwnd != IntPtr.Zero)
                        {
                            hand.TableHwnd = tableHwnd;
                            TableHudManager tableHudManager = GetTableHudManager(tableHwnd, hand.Room);

                            tableHudManager.Log.LogMessage($"Starting task in OnHandAI hand#{hand.GameNumber}");
                            Task.Factory.StartNew(() =>
                            {
                                tableHudManager.OnHandAutoImported(hand);
                            });
                        }
                        else
                            LogSessions.Hud.LogErrorUnqiue($"Can't find descriptor for table \"{hand.TableName}\"");

                        // Recorded even when no table was found. A repeat of this game number then
                        // falls to the showdown branch instead of retrying the routing.
                        _gameNumbers.Add(hand.GameNumber);
                    }
                    else if (!hand.IsZoom && hand.Players.Any(x => !x.IsHero && x.IsCardsKnown) && hand.HasHero)
                    {
                        LogSessions.Hud.LogMessage($"Showing known pocket cards in HUD for processed hand #{hand.GameNumber} on table {hand.TableName}");
                        IntPtr tableHwnd = hand.TableHwnd == IntPtr.Zero ? _findTable.FindTable(hand) : hand.TableHwnd;
                        if (tableHwnd != IntPtr.Zero)
                        {
                            hand.TableHwnd = tableHwnd;
                            // Looks the manager up without creating one, unlike
                            // GetTableHudManager, so a closed or unknown table gets no new HUD
                            // from a showdown.
                            TableHudManager tableHudManager = TableHudManagers.GetValue(tableHwnd);
                            if (tableHudManager != null)
                            {
                                // A null result means there is nothing to show, and the dispatcher
                                // call is skipped.
                                ShowdownHudInfo info = ShowdownHudInfo.FromHand(hand);
                                if (info != null)
                                    DispatcherHelper.InvokeIfNotSTA(() => tableHudManager.HandleNewShowdownInfo(info), DispatcherPriority.Normal);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogSessions.Hud.LogExceptionUnique("in HudManager.OnHandAutoImported", ex);
            }
            LogSessions.Hud.LeaveMethod("HM.OnHandAI");
        }

        /// <summary>
        /// Returns the manager for hwnd, creating it with the given room on the first call. Later
        /// calls for the same handle return the same instance and ignore r. The C# lock is
        /// reentrant, so callers that already hold _lock do not deadlock here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private TableHudManager GetTableHudManager(IntPtr hwnd, Rooms r)
        {
            lock (_lock)
            {
                if (!TableHudManagers.TryGetValue(hwnd, out TableHudManager tableHudManager))
                    TableHudManagers.Add(hwnd, tableHudManager = new TableHudManager(hwnd, r, false));

                return tableHudManager;
            }
        }

        /// <summary>
        /// Removes the manager at once, so a later message for the same handle creates a fresh one.
        /// Disposal runs on a task so the lock is not held while it runs. The PSD cache is told
        /// about the close even when no manager existed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnTableClosed(IntPtr tableHwnd)
        {
            LogSessions.Hud.EnterMethod("HudManager.OnTableClosed");
            lock (_lock)
            {
                var tableHudManager = TableHudManagers.GetValue(tableHwnd);
                if (tableHudManager != null)
                {
                    Task.Run(() => tableHudManager.Dispose());
                    TableHudManagers.Remove(tableHwnd);
                }

                tablesPsdCache.HandleTableClosed(tableHwnd);
            }
            LogSessions.Hud.LeaveMethod("HudManager.OnTableClosed");
        }

        /// <summary>
        /// Each drag shifts the stored delta for the item's parameters and saves the config at
        /// once, so every move is written out separately.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleStatPageItemMovedInHud(StatPageItemMovedInHudEventArgs a)
        {
            ConfigHudDeltas.I.ShiftDelta(a.StatPageItemViewLogical.HudDeltaParams, a.Delta);
            ConfigHudDeltas.I.Save();
        }

        /// <summary>
        /// The same shift-and-save as above, applied to the HUD menu's delta parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleHudMenuMoved(HudMenuMovedEventArgs a)
        {
            ConfigHudDeltas.I.ShiftDelta(a.HudMenuLogical.HudDeltaParams, a.Delta);
            ConfigHudDeltas.I.Save();
        }

        /// <summary>
        /// The same shift-and-save, applied to a showdown seat view.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleShowdownSeatViewMoved(ShowdownSeatViewMovedEventArgs a)
        {
            ConfigHudDeltas.I.ShiftDelta(a.ViewLogical.HudDeltaParams, a.Delta);
            ConfigHudDeltas.I.Save();
        }

        /// <summary>
        /// The same shift-and-save, applied to the showdown board view.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleShowdownBoardViewMoved(ShowdownBoardViewMovedEventArgs a)
        {
            ConfigHudDeltas.I.ShiftDelta(a.ViewLogical.HudDeltaParams, a.Delta);
            ConfigHudDeltas.I.Save();
        }
    }
}
