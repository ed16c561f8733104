/*
 * Builds the WPF view of a single table's HUD, hosts it in a window laid over that table through
 * HudBaseController, and keeps its size and position matched to the table. Create must run first:
 * it stores the table handle, hand data and logical tree, builds the grid-wrapped view, shows the
 * host window and subscribes to the controller's move, resize and close events. After that, new
 * hands rebuild the view and hand updates refresh the existing tree. Both do nothing unless the
 * host window got a real handle. Every sizing or moving step re-reads the table's client area,
 * corrects it for replayer hands and turns it into a scaled area through HudScaleHelper. A table
 * close unsubscribes the handlers and notifies HudManager, while Dispose drops references and
 * disposes the host source.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Entities;
using HudBase;
using ObteTia;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Manages all WPF objects and methods to work with the given HUD
    /// </summary>
    public class TableHudViewManager : IDisposable
    {
        private SessionAdvanced log;
        private FrameworkElement view;

        /// <summary>
        /// The controller's events carry the handle of whichever table changed, and every handler
        /// compares it with this value so the instance reacts only to its own table.
        /// </summary>
        public IntPtr TableHwnd;

        private HudData hudData;

        /// <summary>
        /// Kept so OnHandUpdate can refresh the tree in place and a resize can pass the new area
        /// into it.
        /// </summary>
        private HudViewLogical logicalTree;
        public HwndSource HwndSource;
        /// <summary>
        /// Set only when the host window was created with a non-zero handle; the hand handlers
        /// return at once while it is false.
        /// </summary>
        public bool IsHudCreated;

        /// <summary>
        /// Stays in place across view rebuilds, so the size and scale transform applied to it carry
        /// over to each new view.
        /// </summary>
        private Grid viewGrid;

        /// <summary>
        /// Fetched from Workflow when the instance is constructed, before Create runs.
        /// </summary>
        public HudBaseController HudBaseController = Workflow.Get<HudBaseController>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Create(HudViewLogical hudViewLogical, HudData hudData, SessionAdvanced log)
        {
            Stopwatch swTotal = Stopwatch.StartNew();
            
            log.EnterMethod(string.Format("TableHudView.ctstr, gamenumber={0}{1}", hudData.Hand.GameNumber,
                hudData.DynamicMessage != null ? string.Format(", #{0}", hudData.DynamicMessage.IndexOverall) : null));

            if (hudViewLogical == null)
                throw new ArgumentNullException("hudViewLogical");
            if (hudData == null)
                throw new ArgumentNullException("hudData");
            if (hudData.TableHwnd == IntPtr.Zero)
                throw new ArgumentNullException("TableHwnd");

            // Fields are set before GetHudTableArea, which reads both TableHwnd and hudData.
            this.log = log;
            this.TableHwnd = hudData.TableHwnd;

            this.hudData = hudData;
            logicalTree = hudViewLogical;

            viewGrid = new Grid();
            // The first build gets no parent and no cancel callback; the result is added to the
            // grid by hand and stretched to fill it.
            view = ManualTreeHelper.BuildVisualTree(
                null,
                hudViewLogical,
                null);
            viewGrid.Children.Add(view);
            view.HorizontalAlignment = HorizontalAlignment.Stretch;
            view.VerticalAlignment = VerticalAlignment.Stretch;

            var hudTableArea = GetHudTableArea();
            // When the client area can't be read, Create stops here, so IsHudCreated stays false,
            // no events are subscribed and later hand calls do nothing.
            if (hudTableArea == null)
                return;

            HwndSource = HudBaseController.ShowHudBaseOnWindow(hudData.TableHwnd, viewGrid, hudTableArea.Area, hudTableArea.ScaledGapX, hudTableArea.ScaledGapY, false);
            if (HwndSource != null)
            {
                if (HwndSource.Handle != IntPtr.Zero)
                {
                    IsHudCreated = true;
                }
            }

            // Sizes the grid and moves the host window to the current area; margins are left alone
            // on creation.
            this.SetHudViewSize();

            // From here on, events for every table reach this instance until its own table closes
            // and the handlers are removed.
            HudBaseController.WindowSizeChanged += OnTableHudBaseSizeChanged;
            HudBaseController.WindowMoved += OnTableWindowMoved;
            HudBaseController.WindowClosed += OnTableHudBaseClosed;

            swTotal.Stop();
            log.LeaveMethod(string.Format("TableHudView.ctstr, {0}ms", swTotal.ElapsedMilliseconds));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnNewHandReceived(HudViewLogical hudViewLogical, HudData hudData, Func<bool> toCancelHudUpdate)
        {
            // The early return comes before logging, so no counter is raised for tables without a
            // HUD.
            if (!IsHudCreated)
                return;

            var sw = Stopwatch.StartNew();
            log.EnterMethod(string.Format("TableHudView.OnNewHandReceived, gamenumber={0}", hudData.Hand.GameNumber));
            LogSessions.Main.IncCounter("OnNewHandReceived");
            try
            {
                // The old view is removed before the rebuild so the grid holds a single view; the
                // grid itself, with its size and transform, is kept.
                viewGrid.Children.Remove(view);

                // Replaced first so later OnHandUpdate calls and resizes work on the new hand's
                // tree.
                this.hudData = hudData;
                this.logicalTree = hudViewLogical;

                view = ManualTreeHelper.BuildVisualTree(
                    viewGrid,
                    hudViewLogical, toCancelHudUpdate);

                this.SetHudViewSize();
            }
            catch (Exception exc)
            {
                log.LogException(string.Format("in TableHudView.OnNewHandReceived, tableHwnd={0}, gamenumber={1}",
                    hudData.TableHwnd, hudData.Hand.GameNumber), exc);
            }
            sw.Stop();
            log.LeaveMethod(string.Format("TableHudView.OnNewHandReceived, {0}ms", sw.ElapsedMilliseconds));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnHandUpdate(Func<bool> toCancelHudUpdate)
        {
            if (!IsHudCreated)
                return;

            var sw = Stopwatch.StartNew();
            log.EnterMethod(string.Format("TableHudView.OnHandUpdate, gameNumber={0}", hudData.Hand.GameNumber));
            LogSessions.Main.IncCounter("OnHandUpdate");
            try
            {
                // Refreshes the tree stored by the last Create or OnNewHandReceived without
                // rebuilding it; the callback lets the update stop early.
                ManualTreeHelper.UpdateVisualTree(logicalTree, toCancelHudUpdate);
            }
            catch (Exception exc)
            {
                log.LogException(string.Format("in TableHudView.OnHandUpdate, tableHwnd={0}, gamenumber={1}",
                    TableHwnd, hudData.Hand.GameNumber), exc);
            }
            sw.Stop();
            log.LeaveMethod(string.Format("TableHudView.OnHandUpdate, {0}ms", sw.ElapsedMilliseconds));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HudTableArea GetHudTableArea()
        {
            var wa = WinApiHelper.GetClientArea(TableHwnd);
            // A null result here is what makes Create stop without a host window.
            if (!wa.HasValue)
                return null;

            // FOR REPLAYER: FOR NOW WE JUST ASSUME THAT THE TIME WINDOW IS 30 PIXELS, THAT IS THE CASE FOR THE REPLAYER.
            if (this.hudData.HandSource == HandSources.Replayer)
                wa = CorrectClientAreaForReplayer(wa.Value, this.hudData.ReplayerViewModel.CurrentHand.ReplayerSize);

            return HudScaleHelper.GetHudTableArea(wa.Value);
        }

        /// <summary>
        /// updateMargins is true only on the resize path through OnTableSizeChanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetHudViewSize(bool updateMargins = false)
        {
            try
            {
                var wa = WinApiHelper.GetClientArea(TableHwnd);

                log.LogObjectValue("tableWindowArea", wa);
                if (!wa.HasValue) 
                    return;

                // FOR REPLAYER: FOR NOW WE JUST ASSUME THAT THE TIME WINDOW IS 30 PIXELS, THAT IS THE CASE FOR THE REPLAYER.
                if (this.hudData.HandSource == HandSources.Replayer)
                    wa = CorrectClientAreaForReplayer(wa.Value, this.hudData.ReplayerViewModel.CurrentHand.ReplayerSize);

                var hudTableArea = HudScaleHelper.GetHudTableArea(wa.Value);

                // The grid is laid out at the prescaled size and then scaled by LayoutTransform,
                // so a prescaled width of 800 with ScaleX 1.25 renders 1000 wide.
                viewGrid.Width = hudTableArea.PrescaledArea.Width;
                viewGrid.Height = hudTableArea.PrescaledArea.Height;
                viewGrid.LayoutTransform = new ScaleTransform(hudTableArea.ScaleX, hudTableArea.ScaleY);
                
                // Runs after the scale is set so the host window matches the area just computed.
                MoveHudView();

                // The logical tree is told about the new area only after a real resize, not on
                // creation or a new hand.
                if (updateMargins)
                    logicalTree.OnTableSizeChanged(hudTableArea);
            }
            catch (Exception e)
            {
                log.LogExceptionUnique("in TableHudController.SetHudViewSize", e);
            }
        }

        /// <summary>
        /// Just moves the HUD alongside with the table window
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MoveHudView()
        {
            try
            {
                // The area is read fresh on each call, so a move always uses the table's current
                // position.
                var wa = WinApiHelper.GetClientArea(TableHwnd);
                if (!wa.HasValue) 
                    return;

                // FOR REPLAYER: FOR NOW WE JUST ASSUME THAT THE TIME WINDOW IS 30 PIXELS, THAT IS THE CASE FOR THE REPLAYER.
                if (this.hudData.HandSource == HandSources.Replayer)
                    wa = CorrectClientAreaForReplayer(wa.Value, this.hudData.ReplayerViewModel.CurrentHand.ReplayerSize);

                var hudTableArea = HudScaleHelper.GetHudTableArea(wa.Value);

                // The area's coordinates are cut to int and then converted by
                // FromDpiPixelsToPixels before the host window is moved and resized.
                WinApiHelper.MoveWindow(HwndSource.Handle, ((int) hudTableArea.Area.Left).FromDpiPixelsToPixels(), ((int) hudTableArea.Area.Top).FromDpiPixelsToPixels(), ((int) hudTableArea.Area.Width).FromDpiPixelsToPixels(), ((int) hudTableArea.Area.Height).FromDpiPixelsToPixels(), true);
            }
            catch (Exception e)
            {
                log?.LogExceptionUnique("in TableHudController.SetHudViewSize", e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Rect CorrectClientAreaForReplayer(Rect replayerClientArea, Size replayerHudSize)
        {
            // Keeps only the area's origin, shifted by the shadow margin on both axes plus 30 more
            // on top, and takes its size from the replayer HUD. Left 100 and Top 200 with shift s
            // give (100+s, 230+s).
            return new Rect(replayerClientArea.Left + MaterialWindow.ShadowMarginShift, replayerClientArea.Top + MaterialWindow.ShadowMarginShift + 30, replayerHudSize.Width, replayerHudSize.Height);

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnTableWindowMoved(IntPtr tableHwnd)
        {
            if (tableHwnd == TableHwnd)
            {
                log.LogVerbose($"Table {tableHwnd} moved");
                // MoveHudView changes the window and reads WPF state, so it goes through
                // DispatcherHelper.InvokeIfNotSTA instead of being called directly.
                DispatcherHelper.InvokeIfNotSTA(this.MoveHudView);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTableHudBaseSizeChanged(IntPtr tableHwnd)
        {
            if (tableHwnd == TableHwnd)
            {
                log.LogVerbose($"Table {tableHwnd} resized");
                // Goes through OnTableSizeChanged, so a resize also updates the logical tree's
                // margins.
                DispatcherHelper.InvokeIfNotSTA(this.OnTableSizeChanged);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTableHudBaseClosed(IntPtr tableHwnd)
        {
            if (tableHwnd == TableHwnd)
            {
                log.LogVerbose($"Table {tableHwnd} closed");
                // All three handlers are removed so this instance gets no more events once its
                // table is gone.
                if (HudBaseController != null)
                {
                    HudBaseController.WindowSizeChanged -= OnTableHudBaseSizeChanged;
                    HudBaseController.WindowMoved -= OnTableWindowMoved;
                    HudBaseController.WindowClosed -= OnTableHudBaseClosed;
                }

                Workflow.Get<HudManager>()?.OnTableClosed(tableHwnd);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // Clearing IsHudCreated makes any later hand call return at once; the host source is
            // disposed only if Create made one.
            view = null;
            logicalTree = null;
            hudData = null;
            IsHudCreated = false;

            if (HwndSource != null)
                HwndSource.Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTableSizeChanged()
        {
            // Wraps SetHudViewSize(true) in a parameterless method so it can be handed to the
            // dispatcher helper.
            SetHudViewSize(true);
        }
    }
}
