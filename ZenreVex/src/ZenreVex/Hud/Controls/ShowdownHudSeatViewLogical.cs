/*
 * Builds the showdown HUD element for one seat, showing the cards and the all-in equity when it is
 * known, and hands the element to HideAfterLoaded with 8000. OnShowdownSeatHudInfoChanged stores
 * seat info and marks the view for update, and GetRootView then builds the element from that info.
 * Dragging one element publishes a size-relative delta, so other elements with equal
 * HudDeltaParams shift by the same amount.
 */
namespace ZenreVex.Hud.Controls
{
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Threading;
    using global::Common;
    using static global::Common.Workflow;
    using Common;
    using DataView;
    using Entities;
    using Helpers;
    using Poker;

    public partial class ShowdownHudSeatViewLogical : FrameworkElementLogical
    {
        private readonly int seatNmb;
        private readonly StatisticsViewContext context;
        public readonly HudDeltaParams HudDeltaParams;
        private ShowdownSeatHudInfo showdownSeatHudInfo;

        public int SeatNmb => seatNmb;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnShowdownSeatHudInfoChanged(ShowdownSeatHudInfo info)
        {
            // Info for other seats is ignored, and the latest matching info replaces any earlier
            // one.
            if (info.SeatNmb != SeatNmb) return;

            showdownSeatHudInfo = info;

            RequiresUpdate = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override FrameworkElement GetRootView()
        {
            // With no cards there is nothing to show, so null is returned instead of an element.
            if (showdownSeatHudInfo?.Cards == null) return null;

            var allInEquityPanel = new StackPanel().WithChildren(
                CardsStringToViewConverter.Convert(showdownSeatHudInfo.Cards.AbbreviationAhJs)
                                          .PackIntoBorder("#323232".ToBrush(), 3)
                                          .WithPadding(4));

            // The equity line is added only when a value exists, rounded to no decimals.
            if (showdownSeatHudInfo.AllinEquity.HasValue)
            {
                allInEquityPanel.AddChild(new TextBlock
                {
                    Text = $"{showdownSeatHudInfo.AllinEquity.Value.Rounded(0)}%",
                    Foreground = Brushes.White,
                    FontSize = 13,
                }.AlignToCenter());
            }

            var allInResultBorder = allInEquityPanel
                .PackIntoBorder("#323232".ToBrush(), 0.7)
                .WithPadding(4);

            // Dragging the border calls OnMoved.
            allInResultBorder.BindToMovingEvents(OnMoved);
            allInResultBorder.ToolTip = showdownSeatHudInfo.Nickname;

            return this.SetProperties(allInResultBorder)
                  .HideAfterLoaded(8000);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMoved(object sender, MovingHelper.MovedEventArgs e)
        {
            var view = (FrameworkElement)sender;

            var area = context.TableHudManager?.GetTablePrescaleClientArea();

            // ReSharper disable once InvertIf
            if (area != null && view.Parent is Grid)
            {
                // Movement is shared only when a table client area is known and the view sits in a
                // Grid. The pixel delta is made relative to the area size, so each receiver can
                // apply it against its own area.
                var delta = HudMovingHelper.GetDeltaRelativeSize(area.Value, e.Delta);

                // A view dragged outside its grid has the delta extended by the shift that brings
                // it back into the visible area.
                if (HudMovingHelper.IsOutParentGrid(view))
                {
                    delta = delta.Shift(HudMovingHelper.ShiftToVisibleArea(view, area.Value));
                }

                // Inform all other HUD windows
                EventAggregator.GetEvent<ShowdownSeatViewMoved>().Publish(new ShowdownSeatViewMovedEventArgs
                {
                    Delta = delta,
                    ViewLogical = this,
                });
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnEvent_MovedIt(ShowdownSeatViewMovedEventArgs args)
        {
            if (RootView == null) return;

            // The sender's own view has already moved, so it is skipped; only views with equal
            // HudDeltaParams follow, each scaling the delta to its own table area.
            if (args.ViewLogical == this) return;

            // All-in hud is linked from StatsViewHudLayout windows so they move together
            if (!args.ViewLogical.HudDeltaParams.Equals(HudDeltaParams)) return;

            var area = context.TableHudManager?.GetTablePrescaleClientArea();
            if (area == null) return;

            HudMovingHelper.ShiftByRelativeDelta(RootView, area.Value, args.Delta);
        }
    }
}
