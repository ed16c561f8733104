/*
 * Tracks which tables have had a dynamic message sequence processed, and switches the indicator
 * off when an auto-imported hand comes from a table with no such sequence pending.
 * OnDynamicMessagesSequenceProcessed sets IsActive and records the table. OnHandAutoImported
 * resolves the hand's table and consumes that record, or deactivates the indicator if no record
 * exists. Both handlers take the same lock, so their checks and updates never interleave.
 */
using System;
using Common;
using ClientServerCommon;
using ZenreVex.Import;
using System.Collections.Generic;
using System.Windows;
using ZenreVex.Poker;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Hud
{
    public class ActionHelperIndicatorByTableHwnd : ActionHelperIndicatorViewModel
    {
        private IFindTable _findTable;
        /// <summary>
        /// Holds tables whose processed sequence has not yet been matched by an imported hand; each
        /// entry is used up by one hand.
        /// </summary>
        private HashSet<IntPtr> _tablesWithImportedHands;
        private object _tablesLock;

        /// <summary>
        /// The indicator of a room whose action helper's game numbers are not those of the room's hand histories (a
        /// caption's): a hand auto-imported is matched to the helper's hands by its table, found through findTable.
        /// </summary>
        public ActionHelperIndicatorByTableHwnd(IFindTable findTable)
        {
            _findTable = findTable;
            _tablesWithImportedHands = new HashSet<IntPtr>();
            _tablesLock = new object();
        }

        public override void OnHandAutoImported(Hand hand)
        {
            lock (_tablesLock)
            {
                // Hands from other rooms, hands without the hero, and hands arriving while the
                // import worker is stopped are ignored, and IsHandsAutoImporting is left
                // unchanged.
                if (hand.Room != Room || !hand.HasHero || !AutoImportWorker.IsStarted)
                {
                    return;
                }
                IsHandsAutoImporting = true;
                if (hand.TableHwnd == IntPtr.Zero)
                {
                    // The found handle is stored on the hand itself, so later users of the hand
                    // don't repeat the lookup.
                    hand.TableHwnd = _findTable.FindTable(hand);
                }
                if (hand.TableHwnd == IntPtr.Zero)
                {
                    // With no table known, the hand can't be matched, so the indicator is left as
                    // it is.
                    return;
                }
                if (_tablesWithImportedHands.Contains(hand.TableHwnd))
                {
                    // Removing the entry means the next hand from this table needs a fresh
                    // sequence to count as matched.
                    _tablesWithImportedHands.Remove(hand.TableHwnd);
                    return;
                }
                if (!IsActive)
                {
                    return;
                }
                LogSessions.Main.LogMessage("Turn off isActive for Room = " + Room);
                IsActive = false;
            }
        }

        public override void OnDynamicMessagesSequenceProcessed(DynamicHandData msg)
        {
            lock (_tablesLock)
            {
                if (msg == null || msg.Room != Room)
                {
                    return;
                }
                IsActive = true;
                // A zero handle is never recorded, so hands can't be matched to that sequence. The
                // Contains check only skips a duplicate add, which HashSet would ignore anyway.
                if (msg.TableHwnd != IntPtr.Zero && !_tablesWithImportedHands.Contains(msg.TableHwnd))
                {
                    _tablesWithImportedHands.Add(msg.TableHwnd);
                }
            }
        }
    }
}
