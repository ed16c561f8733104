/*
 * Builds the postflop parts of a stat popup: a "Bet Sizing" expander and a "Boards" expander, each
 * a five-column grid with one row per item. Each row has a title, a stat value that shows a
 * postflop diagram on hover, an embedded action diagram and, when present, fold/call/raise and
 * bet/check follow-up stats. Both sections read the members Filter, Data and Context and pass the
 * two readonly fields on to the hover diagrams. A separate pair of overloads fills a given grid
 * with the average action profit per filter group, placing non-weak groups in column 0 and weak
 * groups in column 2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Common;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ObteTia;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class PostflopStatPopupView : StatPopupView
    {
        /// <summary>
        /// Static, so one brush instance is shared by every popup for the separators between bet
        /// sizing rows.
        /// </summary>
        public static System.Windows.Media.Brush SeparatorBrush = "#26ffffff".ToBrush();

        /// <summary>
        /// Forwarded unchanged as the last argument of every hover diagram in both sections.
        /// </summary>
        private readonly int use28UserStatOpponent;
        /// <summary>
        /// Forwarded to GetPostlopDiagramDataProxy, so the hover diagrams of both sections are
        /// built with the same setting.
        /// </summary>
        private readonly bool useBlindVsBlind;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Grid AddDiffActions(List<FilterGroup> postflopGroups, Func<PostflopDiagramDataProxy> getDataProxy,
            Func<Grid> getGridFunc, int rowCountBefore = 0)
        {

            // Each factory is called once, the data proxy before the grid, and the result is
            // handed to the overload below.
            return AddDiffActions(postflopGroups, getDataProxy(), getGridFunc(), rowCountBefore);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Grid AddDiffActions(List<FilterGroup> postflopGroups, PostflopDiagramDataProxy dataProxy, Grid grid,
            int rowCountBefore = 0)
        {

            // Columns 0 and 2 keep separate counters that both start at rowCountBefore. For
            // example, with rowCountBefore 2, three non-weak groups with hands and one weak group
            // fill rows 2 to 4 of column 0 and row 2 of column 2.
            int WeakRowIndex = rowCountBefore;
            int StrongRowIndex = rowCountBefore;

            foreach (var group in postflopGroups.NotNull().Where(x => !x.IsWeak))
            {
                var proxy = dataProxy.GetCellDataProxy(group.Id);
                // A group with no cell proxy, or one with no hit hands, is skipped without using
                // up a row.
                if (proxy == null)
                    continue;

                if (proxy.ListHitedHandsIds.Count == 0)
                    continue;

                AddActionProfitDetail(group.Abbreviation, proxy.ActionProfitAverage, grid, 0, WeakRowIndex);
                WeakRowIndex++;
            }

            foreach (var group in postflopGroups.NotNull().Where(x => x.IsWeak))
            {
                var proxy = dataProxy.GetCellDataProxy(@group.Id);
                if (proxy == null)
                    continue;

                if (proxy.ListHitedHandsIds.Count == 0)
                    continue;

                AddActionProfitDetail(@group.Abbreviation, proxy.ActionProfitAverage, grid, 2, StrongRowIndex);
                StrongRowIndex++;
            }

            return grid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddBetSizing()
        {
            // Returns early if there are no options, no data set or an empty data set, so no
            // expander is added.
            var options = Filter.GetBetSizingOptions();
            if (options.Count == 0)
                return;

            if (Data.StatData.BetSizingDataSet == null)
                return;

            if (Data.StatData.BetSizingDataSet.Datas.Length == 0)
                return;

            var hasRows = false;
            var grid = new Grid().AddColumns(5);

            var rowIndex = 0;
            var row = 0;

            for (int i = 0; i < options.Count; i++)
            {
                var bizingOption = options[i];
                var statValue = Data.StatData.BetSizingDataSet.GetStatValue(bizingOption.IdShort);
                if (statValue.Cases == 0)
                    continue;

                // The expander is added only on the first option that has cases, so a popup never
                // shows an empty Bet Sizing section.
                if (!hasRows)
                {
                    this.AddChild(grid.PackedIntoExpander(GetHeaderTextBlock("Bet Sizing")).SaveExpansionState(ConfigPopupsOnStats.I, "IsBetSizingsExpanded")).WithMargin(0, 8, 0, 0);
                    hasRows = true;
                }

                // A separator is added before every shown option except the first, and only when
                // restrictions are applied. It takes its own grid row, so rowIndex counts grid
                // rows while row counts the options shown. With three options, rows 0, 2 and 4
                // hold options and rows 1 and 3 hold separators.
                if (row !=0 && Context.IsRestrictionsApplied)
                {
                    grid.AddRows(1);
                    grid.AddChild(new Separator { Height = 1, Background = SeparatorBrush }.WithMargin(0, 4, 0, 4),0, rowIndex, 0, 5, 1);
                    rowIndex++;
                }

                row++;
                grid.AddRows(1);

                grid.AddChild(TitleTextBlock(bizingOption.Description), 0, rowIndex).AlignLeftCenter();

                // The hover diagram includes only hands whose BetSizingId matches this option. The
                // third argument is false only in a range research report.
                grid.AddChild(StatTextBlock(statValue.ValueString, statValue.Opps), 1, rowIndex).AlignLeftCenter()
                    .WithMargin(8, 0, 0, 0).WithPostflopDigramOnHover
                    (Data.StatData.GetPostlopDiagramDataProxy(Filter, (x) => x.BetSizingId == bizingOption.IdShort, !Context.IsRangeResearchReport, useBlindVsBlind), Context,
                                new SingleFocusedPlayerProvider(Data.Player), Context.NoteGroups,
                                use28UserStatOpponent);

                    // The embedded diagram is limited to this bet sizing id.
                    grid.AddChild(AddDiffActions(false, bizingOption.IdShort), 2, rowIndex).WithMargin(16, 0, 0, 0);

                    // add fcr
                    var nextHeroActions = Data.StatData.BetSizingDataSet.GetNexHerosAction(bizingOption.IdShort);

                    if (nextHeroActions != null)
                    {
                        // Columns 3 and 4 stay empty unless follow-up data exists and has
                        // opportunities. The FCR cell takes its opportunity count from the folds
                        // value, and the BX cell takes it from the checks value.
                        if (nextHeroActions.HasOpps)
                        {
                            grid.AddChild(StatTextBlock("→ FCR", $"{nextHeroActions.HeroFoldsValue.ValueString}/{nextHeroActions.HeroCallsValue.ValueString}/{nextHeroActions.HeroRaisesValue.ValueString}", nextHeroActions.HeroFoldsValue.Opps), 3, rowIndex)
                            .WithMargin(8, 0, 0, 0);

                            grid.AddChild(StatTextBlock("BX", $"{nextHeroActions.HeroBetsValue.ValueString}/{nextHeroActions.HeroChecksValue.ValueString}", nextHeroActions.HeroChecksValue.Opps), 4, rowIndex)
                            .WithMargin(16, 0, 0, 0);
                        }
                    }

                    rowIndex++;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddBoard()
        {
            var boardGroupIds = Filter.GetBoardGroupIds();

            if (boardGroupIds.Count == 0)
                return;

            var grid = new Grid().AddColumns(5);

            // Unlike Bet Sizing, this expander is added as soon as any board group ids exist, even
            // if every group is later skipped.
            this.AddChild(grid.PackedIntoExpander(GetHeaderTextBlock("Boards")).SaveExpansionState(ConfigPopupsOnStats.I, "IsBoardsExpanded")).WithMargin(0, 8, 0, 0);

            var rowIndex = 0;

            for (int i = 0; i < boardGroupIds.Count; i++)
            {
                // Ids that do not resolve to a FilterGroup are skipped.
                var boardGroup = boardGroupIds[i].GetEntity<FilterGroup>();
                if (boardGroup == null)
                    continue;

                // Missing data is replaced by a new BoardGroupStatData so the member access below
                // does not fail on null. The row is still skipped if its value is null or has no
                // cases.
                var boardGroupData = Data.StatData.GetBoardGroupStatData(boardGroup.ShortId) ??
                                         new BoardGroupStatData();

                var statValue = boardGroupData.StatValue;

                if (statValue.Value == null || statValue.Cases == 0)
                    continue;

                grid.AddRows(1);

                grid.AddChild(TitleTextBlock(boardGroup.Abbreviation), 0, rowIndex).AlignLeftCenter();

                grid.AddChild(StatTextBlock(statValue.ValueString, statValue.Opps), 1, rowIndex).AlignLeftCenter()
                    .WithMargin(8, 0, 0, 0).WithPostflopDigramOnHover
                    (Data.StatData.GetPostlopDiagramDataProxy(Filter, (x) => x.BoardGroupId == boardGroup.ShortId, !Context.IsRangeResearchReport, useBlindVsBlind), Context,
                                new SingleFocusedPlayerProvider(Data.Player), Context.NoteGroups,
                                use28UserStatOpponent);

                // Passes only the board group id, leaving betSizingId at 0.
                grid.AddChild(AddDiffActions(false, 0, boardGroup.ShortId), 2, rowIndex).WithMargin(16, 0, 0, 0);


                // add fcr
                NextHerosActionsStatData nextHeroActions = boardGroupData.NextHerosActionsStatData;

                if (nextHeroActions != null)
                {
                    if (nextHeroActions.HasOpps)
                    {
                        grid.AddChild(StatTextBlock("→ FCR", $"{nextHeroActions.HeroFoldsValue.ValueString}/{nextHeroActions.HeroCallsValue.ValueString}/{nextHeroActions.HeroRaisesValue.ValueString}", nextHeroActions.HeroFoldsValue.Opps), 3, rowIndex)
                        .WithMargin(8, 0, 0, 0);

                        grid.AddChild(StatTextBlock("BX", $"{nextHeroActions.HeroBetsValue.ValueString}/{nextHeroActions.HeroChecksValue.ValueString}", nextHeroActions.HeroChecksValue.Opps), 4, rowIndex)
                        .WithMargin(16, 0, 0, 0);
                    }
                }


                rowIndex++;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private FrameworkElement AddDiffActions(bool add28UserStatOpponent = false, int betSizingId = 0, int boardGroupId = 0)
        {
            var content = new PostflopDiagramCellContent { FilterId = FilterId };
            // The view is rebuilt on every call for the current FilterId, and at most one of the
            // two ids is nonzero in the calls above.
            var view = new PostflopDiagramViewLogical(content, Data, Context, add28UserStatOpponent, betSizingId, boardGroupId).GetRootView();

            view.Width = 300;

            // Height is fixed at 20 only when restrictions are not applied. Otherwise the view
            // keeps its own height.
            if (!Context.IsRestrictionsApplied)
                view.Height = 20;

            return view;
        }
    }
}
