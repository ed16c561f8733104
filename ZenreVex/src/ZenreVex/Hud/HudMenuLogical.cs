/*
 * Hosts a draggable HUD menu over a poker table and keeps matching menus moving together.
 * MovedHandler turns a drag into a delta relative to the table client area and publishes it as a
 * HudMenuMoved event. Receivers pass it through OnHudMenuMoved to HudMenuMoved, which applies that
 * relative delta to their own table, so menus on tables of different sizes move proportionally.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.Hud.Helpers;
using ZenreVex.Model;

namespace ZenreVex.Hud
{
    public partial class HudMenuLogical : FrameworkElementLogical
    {
        private readonly StatisticsViewContext m_StatisticsViewContext;

        public GameTypeOption GameType { get; set; }

        public int HudProfileId { get; set; }

        public ISwitchProfileDialogObserver ISwitchProfileDialogObserver { get; set; }

        public HudDeltaParams HudDeltaParams { get; set; }

        public IntPtr TableHwnd { get; set; }

        public bool IsReplayer { get; set; }

        public override FrameworkElement GetRootView()
        {
            var v = new HudMenuView
            {
                DataContext = new HudMenuViewModel(GameType, HudProfileId, ISwitchProfileDialogObserver, TableHwnd),
                Background = "#01000000".ToBrush() 
            };

            // Enables dragging by left mouse inside the parent container without mouse capture,
            // and routes each reported move to MovedHandler.
            MovingHelper.SetEnabled(v, true);
            MovingHelper.SetContainerType(v, MovingHelper.ContainerTypes.DirectChildConstrained);
            MovingHelper.SetMoveByLeftMouse(v, true);
            MovingHelper.SetSubsribeOnPreviewEvents(v, true);
            MovingHelper.SetAllowCaptureMouse(v, false);
            MovingHelper.SetPublishBoolEventContinuosly(v, true);
            MovingHelper.AddMovedHandler(v, MovedHandler);
            return v;
        }

        private void MovedHandler(object sender, MovingHelper.MovedEventArgs e)
        {
            var rootElement = (FrameworkElement)sender;
            var tableClientArea = m_StatisticsViewContext.TableHudManager?.GetTablePrescaleClientArea();
            var parent = rootElement.FindParent<Grid>();

            // Without the table client area the delta has nothing to be relative to, and without a
            // parent Grid the position can't be checked, so no move is broadcast.
            if (tableClientArea == null || parent == null)
                return;

            var delta = HudMovingHelper.GetDeltaRelativeSize(tableClientArea.Value, e.Delta);
  
            // If the drag pushed the menu out of the parent grid, the delta is corrected so the
            // menu returns into the table's visible area.
            if (HudMovingHelper.IsOutParentGrid(rootElement))
            {
                delta = delta.Shift(HudMovingHelper.ShiftToVisibleArea(rootElement, tableClientArea.Value));
            }

            Workflow.EventAggregator.GetEvent<HudMenuMoved>().Publish(new HudMenuMovedEventArgs()
            {
                HudMenuLogical = this,
                Delta = delta
            });
        }

        private void HudMenuMoved(HudMenuMovedEventArgs args)
        {
            var delta = args.HudMenuLogical.HudDeltaParams;

            // Only menus whose delta parameters match the sender's, apart from the replayer flag,
            // follow the move.
            if (!delta.EqualsIgnoringIsReplayer(HudDeltaParams))
                return;

            // By precedence, the sender itself is always skipped; otherwise, with replayer sync
            // off, a replayer menu ignores a live-table menu and vice versa.
            if (args.HudMenuLogical == this || !Config.ConfigReplayer.I.SynscronizeHUDWithRealGame && IsReplayer != args.HudMenuLogical.IsReplayer)
                return;

            var tableClientArea = m_StatisticsViewContext.TableHudManager?.GetTablePrescaleClientArea();

            if (tableClientArea == null)
                return;

            // The relative delta is scaled back to this menu's own table client area.
            HudMovingHelper.ShiftByRelativeDelta(RootView, tableClientArea.Value, args.Delta);
        }

        private void OnHudMenuMoved(HudMenuMovedEventArgs args)
        {
            if (args.HudMenuLogical != this)
                HudMenuMoved(args);
        }
    }
}
