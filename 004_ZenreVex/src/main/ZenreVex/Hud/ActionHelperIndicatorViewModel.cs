using System;
using Common;
using ClientServerCommon;
using ZenreVex.Dal;
using ZenreVex.CopyEquity;
using ZenreVex.Import;
using ZenreVex.Import.Threading;
using ZenreVex.Hud.ViewModel.Themes;
using System.Collections.Generic;
using ZenreVex.Hud.ViewModel;
using System.Windows;
using ZenreVex.Hud.CalcNodeValues;
using ZenreVex.Hud.CalcNodeValues.Nodes;
using ZenreVex.IndependentCalculations;
using ZenreVex.Poker;
using ZenreVex.Common;
using ZenreVex.DllManager;
using ZenreVex.Workflow;
using Client.Common.Analytics;
using ZenreVex.ParseAndProcess;
using UserAction = ZenreVex.Import.UserAction;
using ZenreVex.Hud.ViewFactory;
using ZenreVex.Hud.Graphics;
using Microsoft.Practices.Prism.Commands;
using ZenreVex.CopyEquity.Equilab;
using ZenreVex.CopyEquity.Pokercruncher;
using ZenreVex.ActionHelper;

namespace ZenreVex.Hud
{
    public class ActionHelperIndicatorByTableHwnd : ActionHelperIndicatorViewModel
    {
        private IFindTable _findTable;
        private HashSet<IntPtr> _tablesWithImportedHands;
        private object _tablesLock;

        public override void OnHandAutoImported(Hand hand)
        {
            lock (_tablesLock)
            {
                if (hand.Room != Room || !hand.HasHero || !AutoImportWorker.IsStarted)
                {
                    return;
                }
                IsHandsAutoImporting = true;
                if (hand.TableHwnd == IntPtr.Zero)
                {
                    hand.TableHwnd = _findTable.FindTable(hand);
                }
                if (hand.TableHwnd == IntPtr.Zero)
                {
                    return;
                }
                if (_tablesWithImportedHands.Contains(hand.TableHwnd))
                {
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
                if (msg.TableHwnd != IntPtr.Zero && !_tablesWithImportedHands.Contains(msg.TableHwnd))
                {
                    _tablesWithImportedHands.Add(msg.TableHwnd);
                }
            }
        }
    }
}
