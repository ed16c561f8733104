/*
 * Extension methods that attach a hover popup to a UI element. Each creates a PopupTreeController
 * from three things: the element, a factory lambda that builds a configured PopupWindow, and a
 * hover delay read from ConfigStatsPopupGeneral by the HUD flag. The window is chained through
 * fluent helpers for dragging, pinning and closing. Each method returns the element so calls can
 * be chained, and the post-flop and hand-list variants attach nothing when their data is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZenreVex.Common;
using ZenreVex.Model;
using Common;
using ZenreVex.Config;
using ZenreVex.DataView.HandList;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    public static class PopupOnHoverHelper
    {
        public static T WithPreflopDiagramOnHover<T>(
            this T el, PreflopDiagramOptions diagram, StatisticsViewData data, StatisticsViewContext context,
            bool vsHero = false, int betSizingId = 0, bool? isRaiseDiagram = null, double dx = -1, double dy = -1, bool[] preflopRange = null) where T: UIElement
        {
            // The factory builds a new PopupWindow and preflop diagram view each time it runs, not
            // when the popup is attached. dx and dy are passed straight to the PopupWindow
            // constructor.
            new PopupTreeController(
                el,
                () => new PopupWindow(dx, dy) {
                        Content = new PreflopDiagramViewLogical(diagram, data, context, vsHero, betSizingId, isRaiseDiagram, preflopRange)
                            .GetRootView()
                            .PackedIntoDarkScrollViewer()
                    }
                    .ToMoveWindowByLeftMouse()
                    .ToPinOnRightClick()
                    .ToCloseOnLeftClick(),
                ConfigStatsPopupGeneral.HoverDelay(context.IsHud)
            );

            return el;
        }

        public static T WithPostflopDigramOnHover<T>(this T el,
            PostflopDiagramDataProxy data, StatisticsViewContext context, IFocusedPlayerProvider iFocusedPlayerProvider,
            List<NoteGroup> noteGroups, int filterId, IEnumerable<HandGrouped> handsGrouped = null) where T: UIElement
        {
            // With null data no controller is created and the element is returned unchanged.
            if (data != null)
            {
                // A null handsGrouped stays null. Otherwise null entries are dropped, and each
                // hand becomes HandViewProps carrying the focused player, its group, the note
                // groups and the filter id.
                new PopupTreeController(
                    el,
                    () => new PopupWindow(5, 5) {
                            Content = new PostflopDiagramLargeView(
                                data, iFocusedPlayerProvider, noteGroups, context, filterId,
                                handsGrouped?.NotNull().Select(x => HandViewProps.Create(x.Hand).Player(iFocusedPlayerProvider).Group(x.Group).NoteGroups(noteGroups).Filter(filterId).Build())
                            ).PackedIntoDarkScrollViewer()
                        }
                        .ReduceHeightToFitWorkingArea()
                        .ToMoveWindowByLeftMouse(true)
                        .ToCloseOnLeftClick()
                        .ToPinOnRightClick(),
                    ConfigStatsPopupGeneral.HoverDelay(context.IsHud)
                );
            }

            return el;
        }

        public static T WithHandListOnHover<T>(this T el, List<HandIdViewProps> hands,
            bool isHud = false, Action onClosed = null, Action onLoaded = null) where T: UIElement
        {
            // Null hands leave the element without a popup. An empty list still attaches one.
            if (hands != null)
            {
                new PopupTreeController(
                    el,
                    () => PopupWindow
                        .CreateHandsListPopup(
                            HandListView.Create(hands).RestrictHeight()
                        )
                        .ReduceHeightToFitWorkingArea()
                        .ToMoveWindowByLeftMouse()
                        .ToPinOnRightClick()
                        .ToPinOnMoved()
                        .ToCloseOnLeftClick()
                        .Also(w =>
                        {
                            // The callbacks are attached to every window the factory creates, so
                            // they fire once per popup shown.
                            if (onClosed != null) w.Closed += (s, e) => onClosed();
                            if (onLoaded != null) w.Loaded += (s, e) => onLoaded();
                        }),
                    ConfigStatsPopupGeneral.HoverDelay(isHud)
                );
            }

            return el;
        }

        public static T WithPopupOnHover<T>(this T el, FrameworkElement contentView, bool isHud) where T: FrameworkElement
        {
            // Unlike the other methods, the factory reuses the single contentView instance passed
            // in, rather than building a new view for each popup.
            new PopupTreeController(
                el,
                () => new PopupWindow(5, 5){ Content = contentView }
                    .ReduceHeightToFitWorkingArea()
                    .ToMoveWindowByLeftMouse()
                    .ToPinOnRightClick()
                    .ToPinOnMoved()
                    .ToCloseOnLeftClick(),
                ConfigStatsPopupGeneral.HoverDelay(isHud)
            );

            return el;
        }
    }
}
