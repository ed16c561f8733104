/*
 * Builds the postflop diagram for one statistics view and the hover popups that go with it. Hand
 * data is filtered by vs-hero mode, bet sizing and board group, and each filter group with hits
 * becomes a cell render record. GetRootView then shows either a drawn diagram in a rounded
 * clipping border or, when restrictions apply, a text line of group abbreviations with a total.
 * Hovering a drawn cell opens a large diagram popup for that group, and hovering a text run opens
 * a hand list popup. Each hover fetches the data again through GetTotalData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Common.Controls.AttachedEvents;

namespace ZenreVex.DataView
{
    public partial class PostflopDiagramViewLogical : FrameworkElementLogical
    {
        public const double MinWidthPerCell = 25;
        public const double MinHeightPerCell = 15;

        public double MinWidth;
        public double MinHeight;

        /// <summary>
        /// Rebuilt by UpdateCells; the list itself is passed to each PostflopDiagramCellRenderData
        /// constructor, so every cell holds a reference to the shared list while it is still being
        /// filled.
        /// </summary>
        public List<PostflopDiagramCellRenderData> Cells;
        public bool ShowWeakHandsPercent;
        public int WeakHandsPercent;

        private readonly PostflopDiagramCellContent _content;
        private readonly StatisticsViewData _statData;
        private readonly StatisticsViewContext _statsContext;
        private readonly bool _isVsHeroMode;
        private readonly int _betSizingFilter;
        private readonly int _boardGroupFilter;
        
        public static BrushCache PostflopDigramBrushCache = new BrushCache();

        private readonly bool _isHeroStatisticsMode;
        private readonly Brush _dividerElementForeground;

        /// <summary>
        /// Clears before rebuilding so groups from an earlier filter state do not remain, and sets
        /// RequiresUpdate only after the new list is complete.
        /// </summary>
        private void UpdateCells()
        {
            Cells.Clear();
            CreateCells();
            RequiresUpdate = true;
        }

        /// <summary>
        /// Leaves Cells empty when there is no data or zero total hands; this early return also
        /// keeps the weak-hands division below from dividing by zero, though ShowWeakHandsPercent
        /// and WeakHandsPercent then keep their previous values.
        /// </summary>
        private void CreateCells()
        {
            PostflopDiagramDataProxy data;
            if ((data = GetTotalData(_content.FilterId)) == null ||
                data.TotalHands == 0)
            {
                return;
            }

            // Groups with no hit hands get no cell at all, so the cell count can be smaller than
            // the number of groups in the data.
            foreach (var r in data.ListCellDataProxies.Where(x => x.HitedHandsCount > 0))
                Cells.Add(new PostflopDiagramCellRenderData(_content, r, data, Cells));

            // Personal options on the content override the global diagram config.
            ShowWeakHandsPercent = _content.IsOptionsPersonal() ? _content.ShowWeakHandsPercent : Config.ConfigPostflopDiagram.I.ShowWeakHandsPercent;
            if (ShowWeakHandsPercent)
            {
                // Sums hits of weak groups against all hands, for example 37 weak hits out of 120
                // hands gives 30.83, which rounds to 31.
                WeakHandsPercent = (int) Math.Round(data.ListCellDataProxies.Where(x => x.FilterGroup.IsWeak).Sum(x => x.HitedHandsCount) * 100.0 / data.TotalHands);
            }
        }

        /// <summary>
        /// Resolves the filter id to its entity and falls back to the range research custom filter;
        /// returns null when there is no stat data or neither filter exists. Sorting is turned off
        /// for range research reports.
        /// </summary>
        private PostflopDiagramDataProxy GetTotalData(int filter)
        {
            Filter f;
            if (_statData.StatData != null && 
                (f = filter.GetEntity<Filter>() ?? _statsContext.RangeResearchReportCustomFilter) != null)
            {
                return _statData.StatData.GetPostlopDiagramDataProxy(
                    filter: f,
                    handFilter: CellDataFilter,
                    toSort: !_statsContext.IsRangeResearchReport);
            }
            return null;
        }

        /// <summary>
        /// A zero bet sizing or board group filter means no restriction on that field, and vs-hero
        /// filtering applies only in vs-hero mode, so with all three off every row passes.
        /// </summary>
        private bool CellDataFilter(PostflopCellHandData data)
            => //показываем только Vs. Hero строки
               (!_isVsHeroMode || data.VsHero) &&
               (_betSizingFilter == 0 || data.BetSizingId == _betSizingFilter) &&
               // показываем конкретную строку
               (_boardGroupFilter == 0 || data.BoardGroupId == _boardGroupFilter);

        /// <summary>
        /// Ignores the passed view and always builds a fresh one.
        /// </summary>
        public override FrameworkElement UpdateRootView(FrameworkElement rootView)
        {
            return GetRootView();
        }

        public override FrameworkElement GetRootView()
        {
            if (_statsContext.IsRestrictionsApplied)
                return ShowRestrictedView();

            // The shared brush cache is static, so every diagram instance renders with the same
            // cached brushes.
            var view = SetProperties(new PostflopDiagramViewRendered(this, PostflopDigramBrushCache));
            view.MinHeight = MinHeight;
            view.MinWidth = MinWidth;

            // A horizontal diagram whose minimum height is almost zero gets a fixed height of 16
            // instead.
            if (_content.IsVertical == false &&
                MinHeight.IsAlmostZero())
            {
                view.Height = 16;
            }

            var boarder = new ObteTia.ClippingBorder();

            boarder.CornerRadius = new CornerRadius(3);
            boarder.Child = view;
            // The border is still returned when collapsed, so the caller always receives an
            // element even with no cells or no hands.
            if (Cells.Count == 0 || Cells.All(x => x.HandsCount <= 0))
            {
                boarder.Visibility = Visibility.Collapsed;
            }

            // Drawn-element mouse events must be enabled for the hover handler to receive the cell
            // under the pointer.
            DrawnElementMouseEvents.SetEnabled(view, true);
            DrawnElementMouseEvents.AddMouseHoverDrawnElementHandler(view, OnMouseEnterDrawnElement);
            view.MouseLeave += PopupTreeHelper.OnMousLeaveRootElement;

            return boarder;
        }

        /// <summary>
        /// Produces text such as "A / B / C (N)": one run per cell tagged with its group id, joined
        /// by divider runs, plus a total run tagged 0 that OnMouseEnterText reads as all hands.
        /// </summary>
        private FrameworkElement ShowRestrictedView()
        {
            var tb = new TextBlock()
            {
                FontSize = 12,
                Foreground = ConfigPostflopDiagram.RestrictedDiagramTextForegound,
                TextWrapping = TextWrapping.Wrap,
                VerticalAlignment = VerticalAlignment.Center
            };

            for (var i = 0; i < Cells.Count; ++i)
            {
                if (i != 0)
                {
                    tb.Inlines.Add(new Run(" / ") { Foreground = _dividerElementForeground });
                }

                var run = new Run(Cells[i].FilterGroup.Abbreviation) { Tag = Cells[i].FilterGroupId };
                MouseHovering.SetEnable(run, true);
                // Undoes the bold weight that OnMouseEnterText sets when the pointer enters this
                // run.
                run.MouseLeave += (s, e) =>
                {
                    run.FontWeight = FontWeights.Normal;
                    PopupTreeHelper.OnMousLeaveRootElement(s, e);
                };


                tb.Inlines.Add(run);
                MouseHovering.AddMouseHoverHandler(run, OnMouseEnterText);
                MouseHovering.SetDelayMs(run, ConfigStatsPopupGeneral.HoverDelay(_statsContext.IsHud));
            }

            // The total run is added only when the summed hand count is positive.
            var totalSum = Cells.Sum(x => x.HandsCount);
            if (totalSum > 0)
            {
                var runSum = new Run($" ({totalSum})");
                runSum.Tag = 0;
                MouseHovering.SetEnable(runSum, true);
                MouseHovering.AddMouseHoverHandler(runSum, OnMouseEnterText);
                MouseHovering.SetDelayMs(runSum, ConfigStatsPopupGeneral.HoverDelay(_statsContext.IsHud));
                runSum.MouseLeave += (s, e) =>
                {
                    runSum.FontWeight = FontWeights.Normal;
                    PopupTreeHelper.OnMousLeaveRootElement(s, e);
                };
                tb.Inlines.Add(runSum);
            }

            // Leaving the whole text block resets every run to normal weight at once.
            tb.MouseLeave += (s, e) =>
            {
                tb.Inlines.OfType<Run>().ForEach(x => { x.FontWeight = FontWeights.Normal; });
            };

            return tb;
        }

        /// <summary>
        /// Bolds the hovered run, closes other child popups of its window and opens a hand list
        /// popup built from hand ids, either for the run's group or for all hands when the tag is
        /// 0.
        /// </summary>
        private void OnMouseEnterText(object sender, RoutedEventArgs args)
        {
            var run = (Run)sender;

            run.FontWeight = FontWeights.Bold;
            PopupTreeHelper.CloseAllChildPopupsOfParentWindow(run);
            // Every Tag set on a run in this file is an int, so this cast holds for runs created
            // by ShowRestrictedView.
            var tag = (int)run.Tag;
            var popup = HandListView_UpdateThreadInvoke(tag == 0
                ? PopupWindow.CreateHandsListPopup(HandList.HandListView.Create(GetTotalHandIdViewProps(GetTotalData(_content.FilterId)).ToList()).RestrictHeight())
                : PopupWindow.CreateHandsListPopup(HandList.HandListView.Create(GetCellHandIdViewProps(GetTotalData(_content.FilterId), tag).ToList()).RestrictHeight()));

            // The title is null when no group entity exists for the tag.
            popup.Title = tag == 0
                ? "all hands"
                : tag.GetEntity<FilterGroup>()?.Abbreviation;
            // Links run and popup in both directions and registers the popup on the parent window
            // so later hovers can close it.
            PopupTreeHelper.SetGuid(run, popup);
            PopupTreeHelper.SetParentElement(popup, run);
            PopupTreeHelper.SetChildPopupWindow(run, popup);

            var parent = run.FindParentWindow();
            if (parent != null)
                PopupTreeHelper.SetChildPopupWindow(parent, popup);

            popup.Show();

            // Uses the restricted-mode leave handler from the preflop diagram view.
            MouseLeaveDelayed.AddMouseLeaveDelayedHandler(popup, (s, e) => PreflopDiagramViewLogical.OnPopupWindowMouseLeaveRestricted(s, null));
        }

        private void OnMouseEnterDrawnElement(object sender, DrawnElementEventArgs args)
        {
            var element = (UIElement)sender;

            // Если в HUD режиме, то попапы просто отключены,
            // и ничего не делаем.
            if (_statsContext.IsHud
                && Config.ConfigHudGeneral.I.DisablePopups)
            {
                return;
            }

            // The drawn element carried by the event is the cell render record, whose group id
            // selects the hands for the popup.
            var cell = args.DrawnElement.Cast<PostflopDiagramCellRenderData>();
            var data = GetTotalData(_content.FilterId);
            PopupTreeHelper.CloseAllChildPopupsOfParentWindow(element);
            // Unlike the restricted path, this popup receives full hand objects for the hovered
            // group through GetCellHandViewProps.
            var popup = HandListView_UpdateThreadInvoke(new PopupWindow(5, 5)
            {
                EnableRootScrollViewer = false,
                Content = new PostflopDiagramLargeView(
                    data,
                    new HandList.SingleFocusedPlayerProvider(_statData.Player),
                    _statsContext.NoteGroups,
                    _statsContext,
                    _content.FilterId,
                    GetCellHandViewProps(data, cell.FilterGroupId)
                )
            });

            PopupTreeHelper.SetGuid(element, popup);
            PopupTreeHelper.SetParentElement(popup, element);
            PopupTreeHelper.SetChildPopupWindow(element, popup);
            PopupTreeHelper.SetParentDrawnElement(popup, args.DrawnElement);
            var parent = element.FindParentWindow();
            if (parent != null)
                PopupTreeHelper.SetChildPopupWindow(parent, popup);

            popup.Show();

            MouseLeaveDelayed.AddMouseLeaveDelayedHandler(popup, (s, e) => PreflopDiagramViewLogical.OnPopupWidnowMouseLeave(s, null));
        }

        /// <summary>
        /// Applies the shared popup window behaviour, namely shrinking to the working area, moving
        /// by left mouse, pinning on right click or after a move and closing on left click, then
        /// returns the same popup.
        /// </summary>
        private PopupWindow HandListView_UpdateThreadInvoke(PopupWindow popup)
        {
            WindowsPositionHelper.ReduceHeightToFitWorkingArea(popup)
                .ToMoveWindowByLeftMouse(true)
                .ToPinOnRightClick()
                .ToPinOnMoved()
                .ToCloseOnLeftClick(true, null);
            return popup;
        }
        /// <summary>
        /// In hero statistics mode the player name comes from each hand's configured hero,
        /// otherwise from the viewed player.
        /// </summary>
        private IEnumerable<HandViewProps> GetCellHandViewProps(PostflopDiagramDataProxy data, int group)
            => data.GetHandsForGroup(group).Select(x => HandViewProps.Create(x.Hand).Player(_statsContext.IsHerosStatisticsMode ? x.Hand.HeroPlayerByConfig?.Nickname : _statData.Nickname).Group(x.Group).NoteGroups(_statsContext.NoteGroups).Build());
        /// <summary>
        /// Id-based variant: in hero statistics mode the player is left null, and the filter id and
        /// custom filter are carried along with each hand id.
        /// </summary>
        private IEnumerable<HandIdViewProps> GetCellHandIdViewProps(PostflopDiagramDataProxy data, int group)
            => data.GetHandsIdsForGroup(group).Select(x => HandIdViewProps.Create(x.HandId).Player(_statsContext.IsHerosStatisticsMode ? null : _statData.Nickname).DetectPlayerBasedOnFilter(_statsContext.IsRangeResearchReport).Filter(_content.FilterId).CustomFilter(_statsContext.RangeResearchReportCustomFilter).Group(x.Group).NoteGroups(_statsContext.NoteGroups).Build());

        /// <summary>
        /// Same mapping as GetCellHandViewProps, but over all hands grouped rather than one group.
        /// </summary>
        private IEnumerable<HandViewProps> GetTotalHandViewProps(PostflopDiagramDataProxy data)
            => data.GetAllHandsGrouped().Select(x => HandViewProps.Create(x.Hand).Player(_statsContext.IsHerosStatisticsMode ? x.Hand.HeroPlayerByConfig?.Nickname : _statData.Nickname).Group(x.Group).NoteGroups(_statsContext.NoteGroups).Build());
        /// <summary>
        /// Same mapping as GetCellHandIdViewProps, but over all hand ids grouped; used for the
        /// total run tagged 0.
        /// </summary>
        private IEnumerable<HandIdViewProps> GetTotalHandIdViewProps(PostflopDiagramDataProxy data)
            => data.GetAllHandsIdsGrouped().Select(x => HandIdViewProps.Create(x.HandId).Player(_statsContext.IsHerosStatisticsMode ? null : _statData.Nickname).DetectPlayerBasedOnFilter(_statsContext.IsRangeResearchReport).Filter(_content.FilterId).CustomFilter(_statsContext.RangeResearchReportCustomFilter).Group(x.Group).NoteGroups(_statsContext.NoteGroups).Build());

        public override string ToString()
        {
            var f = _content.FilterId.GetEntity<Filter>();
            // Gives text like "PD[name][12 30 58]", with the trailing space cut and "null" when
            // the filter entity is missing.
            return $"PD[{f?.Name ?? "null"}][{Cells.AggregateToStr(x => x.Percents.ToString() + " ", null).CutLastChar()}]";
        }
    }
}
