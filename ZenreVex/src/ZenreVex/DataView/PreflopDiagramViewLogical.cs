/*
 * Turns per-filter preflop statistics into a 13-by-13 hand diagram, or into a text list of range
 * groups when restrictions apply, and opens hand-list popups when cells or group names are
 * hovered. updateCellsInner fills Cells, and PreflopRangeGroupDatas when restrictions apply, from
 * the stat data. The mode in isRaiseMode decides whether cells hold call hands, raise hands, both
 * side by side, or a merged list. GetRootView then builds either the drawn diagram or the
 * restricted text view from that state, so cells must be built before the view is requested.
 * AddChild, GetChildrenViews and RemoveChild walk the same element tree GetRootView builds. Popups
 * are linked through PopupTreeHelper so the mouse-leave handlers can decide which ones to close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Common.Controls.AttachedEvents;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.DataView.Services;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.Poker.Entities;
using ZenreVex.Properties;
using ObteTia;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace ZenreVex.DataView
{
    public partial class PreflopDiagramViewLogical : GridLogical
    {
        /// <summary>
        /// Static, so every diagram instance shares one brush cache; it is handed to each
        /// PreflopDiagramDataRendered that GetRootView creates.
        /// </summary>
        public static BrushCache PreflopDiagramBrushCache = new BrushCache();
        /// <summary>
        /// Filled only by updateCellsInner while restrictions apply, one entry per range group that
        /// has hands, and read by GetRestrictedView to list the groups.
        /// </summary>
        public Dictionary<PreflopRangeGroup, PreflopRangeGroupData> PreflopRangeGroupDatas = new Dictionary<PreflopRangeGroup, PreflopRangeGroupData>();
        private static readonly Brush grayBrush = "#7f7f7f".ToBrush();
        private readonly PreflopDiagramOptions diagramOptions;
        private readonly StatisticsViewData viewData;
        private readonly StatisticsViewContext viewContext;
        private readonly bool isGtoReport;
        private readonly int actionIndex;
        /// <summary>
        /// Null until the first build, then taken from the filter's last player action; once set it
        /// is kept for later rebuilds. A null value selects the merged-hands branch.
        /// </summary>
        private bool? isRaiseMode;
        private readonly PreflopRangeHoldem rangeHoldem;
        private PreflopDiagramSize size;
        /// <summary>
        /// The per-cell render list that updateCellsInner appends to; the export commands and the
        /// restricted hover popup read it too.
        /// </summary>
        private List<PreflopDiagramCellRenderData> Cells;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void updateCells()
        {
            // Takes the hand id of the last preflop cell record for this filter; the
            // null-conditional chain yields null if any step on the way is missing.
            int? lastHandId = viewData.GameTypeStatData
                                      ?.GetStatData(diagramOptions.FilterId)
                                      ?.PreflopDiagramData
                                      ?.PreflopCellDatas
                                      ?.LastOrDefault().HandId;
            // A rebuild happens only when a non-zero last hand id is already held by one of the
            // current cells; otherwise the existing cells are left as they are.
            if (lastHandId.HasValue && lastHandId.Value != 0 &&
                Cells.Any(x => x.CallHands.Contains(lastHandId.Value) || x.RaiseHands.Contains(lastHandId.Value)))
            {
                // Flags the view for redraw before the list is cleared and refilled, so the new
                // cells are picked up.
                RequiresUpdate = true;
                Cells.Clear();
                updateCellsInner();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void updateCellsInner()
        {
            // Asks for a data proxy for this filter with the GTO, action-index and range options;
            // the faced-raise-or-bet exclusion uses the range-research setting in range research
            // and the HUD-popup setting elsewhere, and is never applied to hero statistics.
            PreflopDiagramDataProxy data = viewData.GameTypeStatData
                                                   ?.GetStatData(diagramOptions.FilterId)
                                                  ?.GetPreflopDiagramData()
                                                  ?.GetDataProxy(
                                                       isGtoReport,
                                                       actionIndex,
                                                       !viewContext.IsRangeResearchReport,
                                                       rangeHoldem?.Range,
                                                       (viewContext.IsRangeResearchReport
                                                            ? Config.ConfigPreflopDiagram.I.ExcludeIfFacedRaiseOrBetInRangeResearch
                                                            : Config.ConfigPreflopDiagram.I.ExcludeIfFacedRaiseOrBetInHudPopups) &&
                                                       !viewContext.IsHerosStatistics,
                                                       !viewContext.IsRangeResearchReport);
            if (data == null)
                return;
            // Falls back to the range research report's custom filter only when the filter id
            // resolves to no entity; with neither, no cells are built.
            Filter filter = diagramOptions.FilterId.GetEntity<Filter>() ??
                            (viewContext.IsRangeResearchReport && viewContext.RangeReseachReport.IsCustomFilterReport
                                 ? viewContext.RangeReseachReport.CustomFilter
                                 : null);
            if (filter == null)
                return;
            bool buildDoubleDiagram = canBuildDoubleDiagram(viewContext, diagramOptions, filter);
            // Sets the mode only once; a rebuild through updateCells reuses the mode fixed on the
            // first build.
            if (!isRaiseMode.HasValue)
                isRaiseMode = filter.IsLastPlayersActionRaise();
            if (buildDoubleDiagram)
            {
                // Each list gets its own ratio, so a cell's call and raise parts are scaled
                // independently.
                double callHandsRatio = calcCallHandsRatio(data.CallHands);
                double raiseHandsRatio = calcCallHandsRatio(data.RaiseHands);
                // Walks every cell number that has call hands, raise hands or both, so each cell
                // is added once even when it appears in both dictionaries.
                foreach (byte cellNmb in data.CallHands.Select(x => x.Key).Union(data.RaiseHands.Select(x => x.Key)).Distinct())
                {
                    List<int> callHands = data.GetHands(true, cellNmb);
                    List<int> raiseHands = data.GetHands(false, cellNmb);
                    Cells.Add(
                        new PreflopDiagramCellRenderData(
                            cellNmb,
                            callHands,
                            raiseHands,
                            callHandsRatio,
                            raiseHandsRatio,
                            isRaiseMode,
                            viewData.Player,
                            true,
                            size));
                    if (viewContext.IsRestrictionsApplied)
                    {
                        // For range groups, raise mode collects the call hands, call mode the
                        // raise hands, and no mode the union of both; an empty list adds nothing.
                        var hands =
                            isRaiseMode.HasValue
                                ? (isRaiseMode.Value ? callHands : raiseHands)
                                : callHands.Union(raiseHands).ToList();
                        if (hands.Count > 0)
                            GetPreflopRangeGroupData(cellNmb).AddPreflopHand(cellNmb, hands);
                    }
                }

                // Returning here keeps the single-diagram branches below from adding a second set
                // of cells.
                return;
            }

            if (!isRaiseMode.HasValue)
            {
                // Both ratios feed mixRatio below, a weighted mean by the number of cells in each
                // dictionary. Example: a ratio of 0.5 over 10 call cells and 0.2 over 30 raise
                // cells gives (5 + 6) / 40 = 0.275.
                double alwaysRaiseHandsRatio = calcCallHandsRatio(data.CallHands);
                double alwaysCallHandsRatio = calcCallHandsRatio(data.RaiseHands);
                double mixRatio = (alwaysRaiseHandsRatio * data.CallHands.Count + alwaysCallHandsRatio * data.RaiseHands.Count) /
                                  (data.CallHands.Count + data.RaiseHands.Count);
                foreach (byte cellNmb in data.CallHands.Select(x => x.Key).Union(data.RaiseHands.Select(x => x.Key)).Distinct())
                {
                    List<int> callHands = data.GetHands(true, cellNmb);
                    List<int> raiseHands = data.GetHands(false, cellNmb);
                    // Call and raise hands of a cell are merged into one list, so the cell is
                    // drawn with a single colour and mixRatio.
                    var hands = callHands.Union(raiseHands).ToList();
                    Cells.Add(
                        new PreflopDiagramCellRenderData(
                            cellNmb,
                            hands,
                            new List<int>(),
                            0,
                            mixRatio,
                            isRaiseMode,
                            viewData.Player,
                            true,
                            size));
                    if (!viewContext.IsRestrictionsApplied)
                        continue;
                    if (hands.Count <= 0)
                        continue;
                    GetPreflopRangeGroupData(cellNmb).AddPreflopHand(cellNmb, hands);
                }

                return;
            }

            // From here isRaiseMode has a value: raise mode draws only the raise dictionary, call
            // mode only the call dictionary, each with one cell per key.
            if (isRaiseMode.Value)
            {
                double raiseHandsRatio = calcCallHandsRatio(data.RaiseHands);
                foreach (var kv in data.RaiseHands)
                {
                    // The cell's raise hands go in the second argument and the raise ratio in the
                    // fifth; this branch passes false where the branches above pass true.
                    Cells.Add(
                        new PreflopDiagramCellRenderData(
                            kv.Key,
                            kv.Value,
                            new List<int>(),
                            0,
                            raiseHandsRatio,
                            isRaiseMode,
                            viewData.Player,
                            false,
                            size));
                    if (!viewContext.IsRestrictionsApplied || kv.Value.Count <= 0)
                        continue;
                    GetPreflopRangeGroupData(kv.Key).AddPreflopHand(kv.Key, kv.Value);
                }
            }
            else
            {
                double callHandsRatio = calcCallHandsRatio(data.CallHands);
                foreach (var kv in data.CallHands)
                {
                    // Here the call hands go in the third argument and the call ratio in the
                    // fourth, and the mode is passed as a literal false.
                    Cells.Add(
                        new PreflopDiagramCellRenderData(
                            kv.Key,
                            new List<int>(),
                            kv.Value,
                            callHandsRatio,
                            0,
                            false,
                            viewData.Player,
                            false,
                            size));
                    if (!viewContext.IsRestrictionsApplied || kv.Value.Count <= 0)
                        continue;
                    GetPreflopRangeGroupData(kv.Key).AddPreflopHand(kv.Key, kv.Value);
                }
            }
        }

        /// <summary>
        /// Averages, over the cells in the dictionary, each cell's hand count divided by its
        /// weight. Example: 3 hands in a cell of weight 6 gives 0.5 and 4 hands in a cell of weight
        /// 4 gives 1.0, so the result is 0.75. An empty dictionary gives 0 / 0, which is NaN for
        /// doubles.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double calcCallHandsRatio(Dictionary<byte, List<int>> hands)
        {
            return hands.Sum(x => (double)x.Value.Count / PreflopDiagramHelper.GetCellWeight(x.Key)) / hands.Count;
        }

        /// <summary>
        /// Each config switch can veto the double diagram for one kind of view: HUD, main or
        /// assigned popup, or stat info and single-stat reports. Stat info is also vetoed when its
        /// alternative range is set to show separately. Only after all vetoes does the filter
        /// decide, and a null filter allows it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool canBuildDoubleDiagram(StatisticsViewContext viewContext, PreflopDiagramOptions a_DiagramOptions, Filter filter)
        {
            if (!Config.ConfigPreflopDiagram.I.DisplayAlternativeRangeInHUD && viewContext.IsHud)
                return false;
            if (!Config.ConfigPreflopDiagram.I.DisplayAlternativeRangeInPopups && (viewContext.IsMainPopup || viewContext.IsAssignedPopup))
                return false;
            if (!Config.ConfigPreflopDiagram.I.DisplayAlternativeRangeInStatInfo &&
                (viewContext.IsStatsPopup || viewContext.IsRangeResearchSingleStatReport))
                return false;
            if (Config.ConfigPreflopDiagram.I.SeparateAlternativeRangeInStatInfo &&
                (viewContext.IsStatsPopup || viewContext.IsRangeResearchSingleStatReport))
                return false;
            return filter == null || filter.BuildSecondDiagram;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override FrameworkElement UpdateRootView(FrameworkElement rootView)
        {
            // Ignores the previous view and builds a new one from the current Cells and
            // restriction state.
            return GetRootView();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override FrameworkElement GetRootView()
        {
            if (viewContext.IsRestrictionsApplied)
            {
                // With restrictions the diagram is replaced by a text list of range groups, built
                // from PreflopRangeGroupDatas.
                return GetRestrictedView();
            }

            var simpleGrid = new SimpleGrid();
            simpleGrid.Width = size.Edge;
            simpleGrid.Height = size.Edge;
            simpleGrid.Background = PreflopDiagramBrushProvider.GetBackgroundBrush(diagramOptions.SizeId);
            // The edge is split into 13 equal cells per side; for example an edge of 260 gives
            // cells 20 units wide.
            var diagramRendered = new PreflopDiagramDataRendered(Cells, size.Edge / 13.0, PreflopDiagramBrushCache, size);
            DrawnElementMouseEvents.SetEnabled(diagramRendered, true);
            // Hovering a drawn cell opens that cell's hand list; leaving the diagram lets the
            // popup tree decide whether its popups close.
            DrawnElementMouseEvents.AddMouseHoverDrawnElementHandler(diagramRendered, peak_show_diagram_cell_popup);
            diagramRendered.MouseLeave += PopupTreeHelper.OnMousLeaveRootElement;
            simpleGrid.Children.Add(diagramRendered);
            simpleGrid.ContextMenu = createContextMenu(diagramRendered);
            // The foreground overlay sits above the diagram with hit testing off, so mouse events
            // still reach the drawn cells.
            Rectangle rectangle = new Rectangle
                                  {
                                      Fill = PreflopDiagramBrushProvider.GetForegroundBrush(size.Id),
                                      IsHitTestVisible = false
                                  };
            // With card markers shown, the overlay is stretched 10 units left and up to cover the
            // marker strip.
            if (size.ShowCardMarkers)
                rectangle.Margin = new Thickness(-10, -10, 0, 0);
            simpleGrid.Children.Add(rectangle);
            // Without rounded corners the grid itself is the root; with them it is clipped by a
            // border inside an outer grid. AddChild, GetChildrenViews and RemoveChild rely on
            // exactly these two shapes.
            if (size.CornerRadius.IsAlmostZero(1E-05))
            {
                RootView = simpleGrid;
                return simpleGrid;
            }

            var border = new ClippingBorder();
            border.CornerRadius = new CornerRadius(size.CornerRadius);
            border.Child = simpleGrid;
            return new SimpleGrid
                   {
                       Children =
                       {
                           border
                       }
                   };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FrameworkElement GetRestrictedView()
        {
            TextBlock textBlock = createTextBlock();
            // Groups are ordered by their position in the configured group list, not by the order
            // they were filled.
            var preflopRangeGroupDataList = PreflopRangeGroupDatas.Values.ToList().SortBy(x => ConfigPreflopDiagram.PreflopRangeGroups.IndexOf(x.Group));
            if (preflopRangeGroupDataList.Count > 0)
            {
                textBlock.Inlines.Add(
                    new Run("Total ")
                    {
                        Foreground = grayBrush
                    });
                // The total is the sum of HandsCount over all listed groups. This run has no Tag,
                // which OnMouseHoverCellRestricted reads as a request for all hands.
                var totalRun = new Run(string.Format("{0}", preflopRangeGroupDataList.Sum(x => x.HandsCount)));
                textBlock.Inlines.Add(totalRun);
                textBlock.Inlines.Add(
                    new Run(" hands are known:")
                    {
                        Foreground = grayBrush
                    });
                MouseHovering.SetEnable(totalRun, true);
                MouseHovering.AddMouseHoverHandler(totalRun, OnMouseHoverCellRestricted);
                MouseHovering.SetDelayMs(totalRun, ConfigStatsPopupGeneral.HoverDelay(viewContext.IsHud));
                // Leaving a run clears its bold hover state and hands the leave to the popup tree
                // so its popup can close.
                totalRun.MouseLeave += (s, e) =>
                                       {
                                           totalRun.FontWeight = FontWeights.Normal;
                                           PopupTreeHelper.OnMousLeaveRootElement(s, e);
                                       };
                textBlock.Inlines.Add(new LineBreak());
                for (int index = 0; index < preflopRangeGroupDataList.Count; ++index)
                {
                    var preflopRangeGroupData = preflopRangeGroupDataList[index];
                    // The Tag carries the group data that the hover handler reads to show that
                    // group's hands and range.
                    var run = new Run(preflopRangeGroupData.Group.Name)
                              {
                                  Tag = preflopRangeGroupData
                              };
                    MouseHovering.SetEnable(run, true);
                    MouseHovering.AddMouseHoverHandler(run, OnMouseHoverCellRestricted);
                    MouseHovering.SetDelayMs(run, ConfigStatsPopupGeneral.HoverDelay(viewContext.IsHud));
                    run.MouseLeave += (s, e) =>
                                      {
                                          run.FontWeight = FontWeights.Normal;
                                          PopupTreeHelper.OnMousLeaveRootElement(s, e);
                                      };
                    textBlock.Inlines.Add(run);
                    // Line breaks go between group names only, so nothing trails after the last
                    // one.
                    if (index != preflopRangeGroupDataList.Count - 1)
                        textBlock.Inlines.Add(new LineBreak());
                }

                // Leaving the whole text block resets every run, in case a run's own leave event
                // was missed.
                textBlock.MouseLeave += (s, e) => textBlock.Inlines.OfType<Run>().ForEach(x => x.FontWeight = FontWeights.Normal);
            }

            // With no groups the text block stays empty but is still packed and returned.
            return textBlock.PackedIntoWrapPanel();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void AddChild(FrameworkElement rootView, FrameworkElement child)
        {
            // Must match the tree built in GetRootView: the grid directly, or the grid inside the
            // border inside the outer grid.
            if (size.CornerRadius.IsAlmostZero(1E-05))
            {
                rootView.Cast<SimpleGrid>().Children.Add(child);
                return;
            }

            rootView.Cast<SimpleGrid>()
                    .Children[0].Cast<Border>()
                    .Child.Cast<SimpleGrid>()
                    .Children.Add(child);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IEnumerable<FrameworkElement> GetChildrenViews(FrameworkElement rootView)
        {
            if (size.CornerRadius.IsAlmostZero(1E-05))
            {
                // The first child of the inner grid is the rendered diagram, added before the
                // overlay rectangle and any added children.
                yield return rootView.Cast<SimpleGrid>().Children[0].Cast<FrameworkElement>();
            }
            else
            {
                yield return rootView.Cast<SimpleGrid>()
                                     .Children[0].Cast<Border>()
                                     .Child.Cast<SimpleGrid>()
                                     .Children[0].Cast<FrameworkElement>();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RemoveChild(FrameworkElement rootView, FrameworkElement child)
        {
            if (size.CornerRadius.IsAlmostZero(1E-05))
            {
                rootView.Cast<SimpleGrid>().Children.Remove(child);
                return;
            }

            rootView.Cast<SimpleGrid>()
                    .Children[0].Cast<Border>()
                    .Child.Cast<SimpleGrid>()
                    .Children.Remove(child);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void peak_show_diagram_cell_popup(object sender, DrawnElementEventArgs e1)
        {
            var element = (UIElement)sender;
            // HUD diagrams open no cell popups when HUD popups are disabled in config.
            if (viewContext.IsHud && ConfigHudGeneral.I.DisablePopups)
                return;

            var cellDrawnData = (PreflopDiagramCellDrawnElement)e1.DrawnElement;
            // Closes popups already opened from this element, so at most one cell popup from it
            // stays up.
            PopupTreeHelper.CloseAllChildPopupsOfParentWindow(element);

            // The hand list is shown for the hero's nickname in hero-statistics mode, otherwise
            // for this view's player. The cell's raise or call flag and its cell number tell the
            // list which action and pocket-hand cell the filter matched.
            var popupWindow = createPopupWindow(
                PopupWindow.CreateHandsListPopup(
                    HandListView.Create(HandIdViewProps.FromHandIds(cellDrawnData.HandsIds,
                                                                    x => x.Player(viewContext.IsHerosStatisticsMode
                                                                                     ? viewContext.HeroPlayer.Nickname
                                                                                     : viewData.Nickname)
                                                                          .NoteGroups(viewContext.NoteGroups)
                                                                          .DetectPlayerBasedOnFilter(viewContext
                                                                                                         .IsRangeResearchReport)
                                                                          .DetectPlayerIfHeHitedFilterOpps(viewContext.IsRangeResearchReport)
                                                                          .DetectedByFilterPlayerHitedAction(cellDrawnData.IsRaiseCell == null
                                                                                                                 ? null
                                                                                                                 : cellDrawnData.IsRaiseCell.Value
                                                                                                                     ? ActionTypes.Raise
                                                                                                                     : ActionTypes.Call)
                                                                          .DetectedByFilterPlayerPocketHandCellNmb(cellDrawnData.CellNmb)
                                                                          .Filter(diagramOptions.FilterId)
                                                                          .CustomFilter(viewContext.RangeResearchReportCustomFilter)))
                               .RestrictHeight()));

            // These links let the mouse-leave handlers find the popup's tree, the element it came
            // from and the drawn cell it belongs to.
            PopupTreeHelper.SetGuid(element, popupWindow);
            PopupTreeHelper.SetParentElement(popupWindow, element);
            PopupTreeHelper.SetChildPopupWindow(element, popupWindow);
            // Recording the drawn cell lets OnPopupWidnowMouseLeave keep the popup open when the
            // mouse goes back to that same cell.
            PopupTreeHelper.SetParentDrawnElement(popupWindow, e1.DrawnElement);
            var parentWindow = element.FindParentWindow();
            if (parentWindow != null)
                PopupTreeHelper.SetChildPopupWindow(parentWindow, popupWindow);
            popupWindow.Show();
            // The delayed handler is called with null event args, so OnPopupWidnowMouseLeave takes
            // the mouse position from Mouse instead.
            MouseLeaveDelayed.AddMouseLeaveDelayedHandler(popupWindow, (s, e) => OnPopupWidnowMouseLeave(s, null));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnMouseHoverCellRestricted(object sender, RoutedEventArgs e)
        {
            var run = (Run)sender;
            run.FontWeight = FontWeights.Bold;
            PopupTreeHelper.CloseAllChildPopupsOfParentWindow(run);

            // A tagged run shows one group; the untagged total run falls back to all cells,
            // picking raise hands, call hands or both by mode.
            var groupData = (PreflopRangeGroupData)run.Tag;
            IEnumerable<int> handIds;
            if (groupData != null)
                handIds = groupData.HandIds;
            else if (!isRaiseMode.HasValue)
                handIds = Cells.Select(x => x.RaiseHands).NotNull()
                               .Union(Cells.Select(x => x.CallHands).NotNull())
                               .SelectMany(x => x);
            else if (isRaiseMode.Value)
                handIds = Cells.SelectMany(x => x.RaiseHands);
            else
                handIds = Cells.SelectMany(x => x.CallHands);

            // Only the first 30 hand ids are listed.
            handIds = handIds.Take(30);
            // Two rows: the group's intersection range as text on top, which is empty for the
            // total run, and the height-limited hand list below.
            var popupWindow = createPopupWindow(
                new PopupWindow(5, 5)
                {
                    Content = new Grid()
                              .AddRow(GridUnitType.Auto, 1)
                              .AddRow(GridUnitType.Star, 1)
                              .Add(createTextBlock(groupData?.IntersectionRange?.ToRangeString()), 0, 0, 0, 1, 1)
                              .Add(HandListView.Create(HandIdViewProps.FromHandIds(handIds, handIdViewPropsBuilder)).RestrictHeight(), 0, 1, 0, 1, 1)
                              .WithMargin(0, 8, 0, 0),
                    EnableRootScrollViewer = false
                });
            // Group runs are titled by their group name and the total run by "all hands".
            popupWindow.Title = (run.Tag as PreflopRangeGroupData)?.Group.Name ?? "all hands";
            PopupTreeHelper.SetGuid(run, popupWindow);
            PopupTreeHelper.SetParentElement(popupWindow, run);
            PopupTreeHelper.SetChildPopupWindow(run, popupWindow);
            var parentWindow = run.FindParentWindow();
            if (parentWindow != null)
                PopupTreeHelper.SetChildPopupWindow(parentWindow, popupWindow);
            popupWindow.Show();
            // Uses the restricted leave handler, which checks only the parent run and not a drawn
            // cell.
            MouseLeaveDelayed.AddMouseLeaveDelayedHandler(popupWindow, (s, e1) => OnPopupWindowMouseLeaveRestricted(s, null));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OnPopupWidnowMouseLeave(object sender, MouseEventArgs e)
        {
            // Failures are logged and never rethrown, so a bad hit test cannot break the
            // mouse-leave event.
            try
            {
                var popupWindow = (PopupWindow)sender;
                Guid guid = PopupTreeHelper.GetGuid(popupWindow);
                UIElement elementUnderMouse = HitTestHelper.GetElementUnderMouse();
                // With nothing under the mouse the whole popup tree of this popup is closed.
                if (elementUnderMouse == null)
                {
                    PopupTreeHelper.ClosePopupsTree(guid);
                    return;
                }

                // Back on the element that opened the popup: it stays open only if the same drawn
                // cell is under the mouse; any other cell closes the element's child popups.
                if (Equals(elementUnderMouse, PopupTreeHelper.GetParentElement(popupWindow)))
                {
                    var hitTester = elementUnderMouse as IDrawnElementsHitTester;
                    object hitedElement = hitTester != null
                                              ? hitTester.GetHitedDrawnElement(e != null
                                                                                   ? e.GetPosition(elementUnderMouse)
                                                                                   : Mouse.GetPosition(elementUnderMouse))
                                              : null;
                    if (hitedElement != null && hitedElement == PopupTreeHelper.GetParentDrawnElement(popupWindow))
                        return;
                    PopupTreeHelper.CloseAllChildPopupsOfParentWindow(elementUnderMouse);
                    return;
                }

                // Over another element, only popups opened from that element's window are closed;
                // if it belongs to no window, the whole tree closes.
                var parentWindow = elementUnderMouse.FindParentWindow();
                if (parentWindow == null)
                {
                    PopupTreeHelper.ClosePopupsTree(guid);
                    return;
                }

                PopupTreeHelper.CloseAllChildPopups(parentWindow);
            }
            catch (Exception ex)
            {
                LogSessions.Main.LogException("in OnPopupWidnowMouseLeave", ex);
            }
        }

        /// <summary>
        /// Same decision as OnPopupWidnowMouseLeave, but uses Mouse.DirectlyOver and keeps the
        /// popup open whenever the mouse is back on its parent run.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OnPopupWindowMouseLeaveRestricted(object sender, MouseEventArgs e)
        {
            var popupWindow = (PopupWindow)sender;
            Guid guid = PopupTreeHelper.GetGuid(popupWindow);
            var directlyOver = (DependencyObject)Mouse.DirectlyOver;
            if (directlyOver == null)
            {
                PopupTreeHelper.ClosePopupsTree(guid);
                return;
            }

            if (Equals(directlyOver, PopupTreeHelper.GetParentElement(popupWindow)))
                return;
            var parentWindow = directlyOver.FindParentWindow();
            if (parentWindow != null)
            {
                PopupTreeHelper.CloseAllChildPopups(parentWindow);
                return;
            }

            PopupTreeHelper.ClosePopupsTree(guid);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private PopupWindow createPopupWindow(PopupWindow popup)
        {
            // Applies the move, pin and close behaviours to the popup and returns the same
            // instance, so calls can wrap a constructor.
            popup.ReduceHeightToFitWorkingArea()
                 .ToMoveWindowByLeftMouse()
                 .ToPinOnRightClick()
                 .ToPinOnMoved()
                 .ToCloseOnLeftClick();
            return popup;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private TextBlock createTextBlock(string text = null)
        {
            // Also used with null text for the restricted view, which fills Inlines instead of
            // Text.
            return new TextBlock
                   {
                       FontSize = 14.0,
                       Foreground = ConfigPostflopDiagram.RestrictedDiagramTextForegound,
                       TextWrapping = TextWrapping.Wrap,
                       VerticalAlignment = VerticalAlignment.Center,
                       Text = text
                   };
        }

        /// <summary>
        /// Gets or lazily creates the data for the group that holds the cell, so hands from several
        /// cells of one group add to one entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private PreflopRangeGroupData GetPreflopRangeGroupData(byte a_PreflopCellNumber)
        {
            PreflopRangeGroup preflopRangeGroup = GetPreflopRangeGroup(a_PreflopCellNumber);
            if (PreflopRangeGroupDatas.TryGetValue(preflopRangeGroup, out PreflopRangeGroupData groupData))
            {
                return groupData;
            }
            PreflopRangeGroupDatas.Add(preflopRangeGroup, groupData = new PreflopRangeGroupData(preflopRangeGroup));
            return groupData;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private PreflopRangeGroup GetPreflopRangeGroup(byte preflopHandNumber)
        {
            // The first configured group that contains the hand wins; with no match this throws,
            // and the throw leaves updateCellsInner when restrictions apply.
            var preflopRangeGroup = Config.ConfigPreflopDiagram.PreflopRangeGroups.FirstOrDefault(x => x.HitsHand(preflopHandNumber));
            if (preflopRangeGroup == null)
                throw new InvalidOperationException(string.Format("Can't find preflop group for preflopHandNumber={0}", preflopHandNumber));
            return preflopRangeGroup;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ContextMenu createContextMenu(PreflopDiagramDataRendered diagramRendered)
        {
            // Every item is enabled only while at least one rendered cell has data to export,
            // checked through the command's can-execute delegate.
            return new ContextMenu
                   {
                       Items =
                       {
                           new MenuItem
                           {
                               Header = MainWindow.CopyOneColorOneWeight,
                               Command = new RelayCommand(copyOneColorOneWeight,
                                                          () => diagramRendered.Cells.Any(x => x.HasDataToExport))
                           },
                           new MenuItem
                           {
                               Header = MainWindow.CopyOneColorOneWeightCrev,
                               Command = new RelayCommand(copyOneColorOneWeightCrev,
                                                          () => diagramRendered.Cells.Any(x => x.HasDataToExport))
                           },
                           new MenuItem
                           {
                               Header = MainWindow.CopyOneCellOneWeight,
                               Command = new RelayCommand(copyOneCellOneWeight,
                                                          () => diagramRendered.Cells.Any(x => x.HasDataToExport))
                           },
                           new MenuItem
                           {
                               Header = MainWindow.CopyJustNumbers,
                               Command = new RelayCommand(CopyNumbersExecute, () => diagramRendered.Cells.Any(x => x.HasDataToExport))
                           },
                       }
                   };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyNumbersExecute()
        {
            // Exports the numbers straight to the clipboard; unlike the other copy commands this
            // one has no error handler.
            StringBuilder stringBuilder = PreflopDiagramExportHelper.ExportNumbers(Cells);
            global::Common.Helpers.ClipboardHelper.Copy(stringBuilder.ToString());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyOneCellOneWeightExecute(ExportPreflopRangeFormats format)
        {
            try
            {
                // A null export result leaves the clipboard unchanged; errors are logged and shown
                // in an OK dialog.
                StringBuilder oneCellOneWeight = PreflopDiagramExportHelper.ExportOneCellOneWeight(Cells, format);
                if (oneCellOneWeight != null)
                    global::Common.Helpers.ClipboardHelper.Copy(oneCellOneWeight.ToString());
            }
            catch (Exception ex)
            {
                LogSessions.Main.LogException("in PreflopDiagramViewLogical.CopyOneCellOneWeightExecute", ex);
                Workflow.Get<IMessageDialogService>().ShowOkDialog(string.Format("Error: {0}", ex.Message));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyOneColorOneWeightExecute(ExportPreflopRangeFormats format)
        {
            try
            {
                // Passes true in raise mode and when no mode is set, and false only in call mode.
                StringBuilder stringBuilder = PreflopDiagramExportHelper.ExportOneColorOneWeight(Cells,
                                                                                                 !isRaiseMode.HasValue || isRaiseMode.Value,
                                                                                                 format);
                if (stringBuilder != null)
                    global::Common.Helpers.ClipboardHelper.Copy(stringBuilder.ToString());
            }
            catch (Exception ex)
            {
                LogSessions.Main.LogException("in PreflopDiagramViewLogical.CopyOneColorOneWeightExecute", ex);
                Workflow.Get<IMessageDialogService>().ShowOkDialog(string.Format("Error: {0}", ex.Message));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HandIdViewPropsBuilder handIdViewPropsBuilder(HandIdViewPropsBuilder builder)
        {
            // Always uses this view's player nickname, unlike the cell popup, which switches to
            // the hero in hero-statistics mode.
            return builder.Player(viewData.Player.Nickname)
                          .DetectPlayerBasedOnFilter(viewContext.IsRangeResearchReport)
                          .DetectPlayerIfHeHitedFilterOpps(viewContext.IsRangeResearchReport)
                          .Filter(diagramOptions.FilterId)
                          .CustomFilter(viewContext.RangeResearchReportCustomFilter);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void copyOneColorOneWeight()
        {
            // The one-colour menu items differ only in format: SimplePostflop here, CardrunnersEV
            // in the next method.
            CopyOneColorOneWeightExecute(ExportPreflopRangeFormats.SimplePostflop);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void copyOneColorOneWeightCrev()
        {
            CopyOneColorOneWeightExecute(ExportPreflopRangeFormats.CardrunnersEV);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void copyOneCellOneWeight()
        {
            CopyOneCellOneWeightExecute(ExportPreflopRangeFormats.SimplePostflop);
        }
    }
}
