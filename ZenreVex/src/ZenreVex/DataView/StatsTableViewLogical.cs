/*
 * Builds the grid view for a stats table and keeps its set of visible cells in step with the
 * player's fold and dynamic display state. Each cell is either in ShownCells, paired with the
 * border element that AddCell wraps around its content view, or parked in NotShownCells until it
 * qualifies again. ProcessCellsToShow is the shared filter that decides whether a default-content
 * cell may still appear in table mode. OnPlayerFolded, OnDynamicDisplayDataChanged and
 * OnPlayerFoldRollback move cells between the two collections and set RequiresUpdate when the
 * children change. GetRootView chooses the WPF container, and the child overrides unwrap it to
 * reach the inner Grid.
 */
namespace ZenreVex.DataView
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using global::Common;
    using Common;
    using Config;
    using DataModel;
    using LogicalTree.Helpers;
    using Model;
    using Model.Interfaces;
    using ParseAndProcess;

    public partial class StatsTableViewLogical : GridLogical
    {
        private readonly StatisticsViewData _statisticsViewData;
        private readonly StatisticsViewContext _statisticsViewContext;
        private StatsTable _statTable;

        /// <summary>
        /// Applied to every column definition outside the HUD; inside the HUD the minimum is 0.
        /// </summary>
        public const double MinColumnWidth = 15;

        public const double MinRowHeight = 10;
        
        /// <summary>
        /// Maps each visible cell to the border element AddCell created for it, which is the same
        /// element added as a logical child.
        /// </summary>
        public Dictionary<StatsTableCell, FrameworkElementLogical> ShownCells;
        /// <summary>
        /// Cells that are currently hidden but may be brought back by OnDynamicDisplayDataChanged.
        /// </summary>
        public List<StatsTableCell> NotShownCells;

        /// <summary>
        /// Set to true by OnPlayerFolded when it removes at least one cell; cleared only by
        /// OnPlayerFoldRollback.
        /// </summary>
        private bool _hasRemovedCellsDueToPlayerFold;
        
        public StatsTable StatTable
        {
            get => _statTable;
            set => _statTable = value;
        }

        public bool HasRemovedCellsDueToPlayerFold
        {
            get => _hasRemovedCellsDueToPlayerFold;
            private set => _hasRemovedCellsDueToPlayerFold = value;
        }

        /// <summary>
        /// Cells outside the table's ColumnCount or RowCount are skipped and reach neither
        /// callback. In table mode, a row or column is marked if any in-range cell in it has
        /// non-default content. A default cell is kept only when both its row and its column are
        /// marked. Example: in a 2x2 table with data at (0,0) and (1,1), default cell (0,1) is kept
        /// because row 0 and column 1 are both marked. Outside table mode every default cell is
        /// removed.
        /// </summary>
        public static void ProcessCellsToShow(List<StatsTableCell> cells, StatsTable statsTable, Action<StatsTableCell> handleCellToShow, Action<StatsTableCell> handleCellToRemove)
        {
            try
            {              
                bool[] displayCellWithRows = null;
                bool[] displayCellWithColumns = null;

                if (statsTable.DisplayAsTableInHud)
                {
                    displayCellWithRows = new bool[statsTable.RowCount];
                    displayCellWithColumns = new bool[statsTable.ColumnCount];

                    // Takes a first pass over all cells so the marks are complete before any
                    // default cell is judged.
                    foreach (var cell in cells.Where(x => x.Column < statsTable.ColumnCount && x.Row < statsTable.RowCount))
                    {
                        if (!cell.IsContentDefault())
                        {
                            displayCellWithColumns[cell.Column] = true;
                            displayCellWithRows[cell.Row] = true;
                        }
                    }
                }

                foreach (var cell in cells.Where(x=> x.Column < statsTable.ColumnCount && x.Row < statsTable.RowCount))
                {
                    if (cell.IsContentDefault())
                    {
                        if (statsTable.DisplayAsTableInHud && (displayCellWithRows[cell.Row] && displayCellWithColumns[cell.Column]))
                        {
                            //do nothing, this cell content is defult, but row and column has data
                        }
                        else
                        {
                            // handleCellToRemove is invoked without a null check, unlike
                            // handleCellToShow, so callers pass a real action.
                            handleCellToRemove(cell);
                            continue;
                        }
                    }
                    handleCellToShow?.Invoke(cell);
                }
            }
            catch (IndexOutOfRangeException e)
            {
                // The exception is logged rather than rethrown, so any cells after the failing one
                // get neither callback.
                LogSessions.Hud.LogException("IndexOutOfRangeException in StatsTableViewLogical.ProcessCellsToShow", e);
            }
        }

        private void AddCell(StatsTableCell cell)
        {
            var content = GetContentLogicalView(
                cell,
                _statisticsViewData,
                _statisticsViewContext);

            // A missing background falls back to "Transparent". The border brush is dropped when
            // the thickness is default, so no stroke is drawn.
            var cellBorder = (BorderLogical)new BorderLogical(content)
            {
                Background = (cell.Background?.Value?.Background ?? "Transparent"),
                BorderBrush = cell.BorderThickness.IsDefault() ? null : cell.Border?.Value?.Brush,
                BorderThickness = cell.BorderThickness.ToThickness()
            }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);

            // The content view's own popup helper takes priority; a new helper is built from the
            // cell content only when the view has none.
            if (content is IAssignPopupHelper)
            {
                cellBorder.AssignPopupHelper = content as IAssignPopupHelper;
            }
            else if (cell.Content is IPopupAssignable)
            {
                cellBorder.AssignPopupHelper = new AssignPopupHelper((cell.Content as IPopupAssignable), _statisticsViewData, _statisticsViewContext);
            }

            // Applies only when the cell has a non-zero background template and its content filter
            // belongs to a pack whose id contains the marker string. For such cells with a
            // "Primary" template, the border takes the cell's alignment and the inner content gets
            // a fixed margin.
            if (cell.Background != null && 
                cell.Background.TemplateId != 0 && 
                cell.ContentFilterId != null && 
                (cell.ContentFilterId.Value.GetEntity<Filter>()?.PackId?.Contains("h2nofficial") ?? false))
            {
                var template = cell.Background.TemplateId.GetEntity<Template<CellBackground>>();
                if (template != null && template.Name.Contains("Primary"))
                {
                    cellBorder.VerticalAlignment = cell.VerticalAlignment;
                    cellBorder.HorizontalAlignment = cell.HorizontalAlignment;
                    cellBorder.FirstChild.Margin = new Thickness(4, 4, 4, 2);
                }
            }

            AddLogicalChild(cellBorder);
            // A cell seen twice keeps its first border in ShownCells. The second border is still
            // added as a child, and the duplicate is logged and reported to telemetry once.
            if (!ShownCells.ContainsKey(cell))
            {
                ShownCells.Add(cell, cellBorder);
            }
            else
            {
                LogSessions.Main.LogWarning($"Two links to the same cell in StatsTable : Col = {cell.Column}, Row = {cell.Row}");
                Telemetry.Telemetric.TrackEventOnce("Two links to the same cell in StatsTable");
            }
        }

        /// <summary>
        /// Must by called, when the player fold data is change
        /// </summary>
        public void OnDynamicDisplayDataChanged(PlayerDynamicDisplayData displayData)
        {
            // Does nothing once the view has been removed from the visual tree.
            if (IsRemovedFromVisualTree)
            {
                return;
            }
            var cellsToRemove = new List<StatsTableCell>();
            // This query is deferred and enumerates ShownCells. For that reason the removed cells
            // are taken out of the dictionary only after the loop below; changing the dictionary
            // during enumeration would throw.
            var shownCells = ShownCells.Where(x => x.Key.DisplayOptions != null && !DisplayOptionsHelper.HitsDynamicOptions(x.Key.DisplayOptions, displayData));
            foreach (var pair in shownCells)
            {
                Children.Remove(pair.Value);
                cellsToRemove.Add(pair.Key);
            }

            if (cellsToRemove.Count > 0)
            {
                RequiresUpdate = true;
            }

            // Candidates are hidden, non-default cells. Cells with dynamic options need both the
            // dynamic and the initial display checks to pass. In the replayer, cells with no
            // display options come back only when hide-if-folded is on and the player has not
            // folded.
            var cellsToAdd = 
                NotShownCells
                    .Where(x => !x.IsDefault())
                    .Where(x =>
                    {
                        if (x.DisplayOptions != null && (x.DisplayOptions.HasDynamicOpitons() ||
                                (_statisticsViewContext.IsReplayer && ConfigHudGeneral.I.HideHudIfFolded && !displayData.IsFolded)))
                        {
                            if (DisplayOptionsHelper.HitsDynamicOptions(x.DisplayOptions, displayData) && 
                                    DisplayOptionsHelper.HitsInitialOptions(_statisticsViewData.CurrentHand, _statisticsViewData.PlayerInHand, _statisticsViewData.CurrentHand.HeroPlayer, x.DisplayOptions,
                                            _statisticsViewData.HandsCount, !_statisticsViewData.IsReg, _statisticsViewData.GameTypeStatData, x.ContentFilterId ?? 0)
                               ) {
                                return true;
                            }
                        }

                        // for replayer, default no display settings are hide on fold
                        if (_statisticsViewContext.IsReplayer && x.DisplayOptions == null)
                        {
                            if (ConfigHudGeneral.I.HideHudIfFolded && !displayData.IsFolded)
                            {
                                return true;
                            }
                        }
                        return false;
                    }).ToList();

            // Cells removed above move to NotShownCells only after cellsToAdd is built, so they
            // cannot be re-added in the same call.
            foreach (var cell in cellsToRemove)
            {
                ShownCells.Remove(cell);
                NotShownCells.Add(cell);
            }

            if (cellsToAdd.Count > 0)
            {
                // Re-runs the row and column check on the remaining shown cells plus the
                // candidates. The remove callback drops rejected candidates from cellsToAdd; for
                // cells already shown, the removal finds nothing and has no effect.
                ProcessCellsToShow(ShownCells.Keys.Union(cellsToAdd).ToList(), StatTable, null, x=> cellsToAdd.Remove(x));
                if (cellsToAdd.Count > 0)
                {
                    RequiresUpdate = true;
                    foreach (var cell in cellsToAdd)
                    {
                        AddCell(cell);
                        NotShownCells.Remove(cell);
                    }
                }
            }
        }

        /// <summary>
        /// Must by called, when the player fold data is change use this method, when call this class, when player fold 
        /// remove all cells that are not display after fold
        /// </summary>
        public void OnPlayerFolded()
        {
            // ToList materializes the selection before ShownCells is changed inside the loop.
            // Every cell whose content is not IShouldBeShownAfterFold is removed.
            var toRemove = ShownCells.Where(
                    x => !(x.Key.Content is IShouldBeShownAfterFold)).ToList();
            foreach (var pair in toRemove)
            {
                Children.Remove(pair.Value);
                ShownCells.Remove(pair.Key);
                // Only the replayer keeps removed cells for a later rollback; elsewhere they are
                // dropped from both collections.
                if (_statisticsViewContext.IsReplayer)
                {
                    NotShownCells.Add(pair.Key);
                }
                HasRemovedCellsDueToPlayerFold = true;
            }
            if (toRemove.Count > 0)
            {
                RequiresUpdate = true;
            }
        }

        /// <summary>
        /// Must by called, when the player fold data is change use this method, when call this class, when player fold 
        /// remove all cells that are not display after fold
        /// </summary>
        public void OnPlayerFoldRollback(PlayerDynamicDisplayData displayData)
        {
            // Clears the fold flag, then lets the dynamic pass decide which parked cells to
            // restore from NotShownCells.
            HasRemovedCellsDueToPlayerFold = false;
            OnDynamicDisplayDataChanged(displayData);
        }

        public bool HasCellsToShowAfterFold()
        {
            return ShownCells.Any(x => x.Key.Content is IShouldBeShownAfterFold);
        }

        public bool HasCellsToShowIfStatisticsProhibited
        {
            get
            {
               return ShownCells.Any(x => x.Key.Content is IShoudBeShownIfStatisticsProhibited);
            }
        }

        /// <summary>
        /// Maps the content type of a cell to its view, placed at the cell's grid position. A case
        /// that hits break, or any unmatched content type, yields an empty GridLogical placeholder.
        /// The only null result is blank text.
        /// </summary>
        public FrameworkElementLogical GetContentLogicalView(
            StatsTableCell cell, 
            StatisticsViewData data, 
            StatisticsViewContext context)
        {
            switch (cell.Content)
            {
                // Nickname and cash win rate contents are excluded here so they reach their own
                // cases below.
                case TextCellContent textCell when !(textCell is NicknameCellContent || textCell is CashWinRateCellContent):
                    if (string.IsNullOrWhiteSpace(textCell.Text))
                    {
                        // Blank text yields null, and AddCell then wraps that null content in its
                        // border.
                        return null;
                    }
                    // A non-zero ColorRangesDependancyId switches the view to a cloned data object
                    // carrying the stat data for that id. An id of 0 uses the shared data as it
                    // is.
                    return new TextCellContentViewLogical(
                            textCell,
                            (textCell.ColorRangesDependancyId == 0 ? data : data.Clone().WithStatData(data.GameTypeStatData?.GetStatData(textCell.ColorRangesDependancyId)) ),
                            context
                        ) {
                            Margin = GetPadding(cell)
                        }
                        .SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
                case StatCellContent<Filter> filterCell:
                    return new FilterCellContentViewLogical(
                            filterCell,
                            data,
                            context,
                            cell.Column,
                            cell.Row,
                            cell.ColumnSpan,
                            cell.RowSpan
                        ) {
                            Margin = GetPadding(cell)
                        }
                        .SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
                case StatCellContent<ExpressionStat> expressionStat:
                    return new ExpressionStatCellContentViewLogical(
                            expressionStat,
                            data,
                            context
                        ) {
                            Margin = GetPadding(cell)
                        }
                        .SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
                case BlindsVsStealCellContent blindsVsStealCell:
                    // the odds of the blinds of the hand at the table
                    if (data.CurrentHand != null)
                    {
                        return new BlindsToStealBbSbViewLogical(blindsVsStealCell, data, context) {
                                Margin = GetPadding(cell)
                            }
                            .SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
                    }
                    break;
                case BadgeCellContent badgeContent:
                    return new BadgeCellContentViewLogical(badgeContent, data.Player, data.GameTypeOption, context, data).SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
                case PostflopDiagramCellContent postflopDigramContent:
                    if (!_statisticsViewContext.IsRestrictionsApplied)
                    {
                        // Minimum width is 25 per spanned column, so a span of 3 gives 75. Minimum
                        // height per spanned row comes from the HUD or popup setting.
                        return new PostflopDiagramViewLogical(postflopDigramContent, data.Clone().WithStatData(data.GameTypeStatData?.GetStatData(postflopDigramContent.FilterId)), context)
                                {
                                    MinWidth = cell.ColumnSpan * 25,
                                    MinHeight = cell.RowSpan * (context.IsHud ? ConfigPostflopDiagram.I.MinHeightPerCellInHud : ConfigPostflopDiagram.I.MinHeightPerCellInPopup)
                                }
                                .SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
                    }
                    break;
                case NotesIconCellContent notesContent:
                    if (!_statisticsViewContext.IsRangeResearchReport)
                    {
                        return new NotesIconViewLogical(data, context).SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan,
                            cell.RowSpan);
                    }
                    break;
                case HandsCounterCellContent handsCounterCellContent:
                    if (!_statisticsViewContext.IsRangeResearchReport)
                    {
                        return new HandsCounterViewLogical(handsCounterCellContent, data.Player, context).SetColumnRow(
                            cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
                    }
                    break;
                case EffStacksizeCellContent stacksizelCell:
                    return new EffStacksizeViewLogical(stacksizelCell, data, context) {
                                Margin = GetPadding(cell)
                            }
                        .SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
                case EffStacksizeVsHeroCellContent stacksizelCell:
                    return new EffStacksizeVsHeroViewLogical(stacksizelCell, data, context) {
                                Margin = GetPadding(cell)
                            }
                        .SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
                case StacksizeCellContent stacksizelCell:
                    return new StacksizeViewLogical(stacksizelCell, data, context)
                    {
                        Margin = GetPadding(cell)
                    }.SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
                case NicknameCellContent nicknameCell:
                    if (!_statisticsViewContext.IsRangeResearchReport)
                    {
                        return new NicknameCellContentViewLogical(nicknameCell, data, context) {
                                Margin = GetPadding(cell)
                            }
                            .SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
                    }
                    break;
                case CashWinRateCellContent cashWinRateCell:
                    return new CashWinRateViewLogical(cashWinRateCell, data, context){
                            Margin = GetPadding(cell)
                        }
                        .SetColumnRow(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
                default:
                    return new GridLogical();
            }
            return new GridLogical();
        }

        public override FrameworkElement GetRootView()
        {
            // In the HUD without table layout a StackingGrid is used. Otherwise a plain Grid is
            // used, wrapped in a rounded clipping border when the table is shown as a table in the
            // HUD.
            if (_statisticsViewContext.IsHud && !StatTable.DisplayAsTableInHud)
            {
                var grid = new StackingGrid();
                // This branch runs only in the HUD, so the minimum width and height work out to 0
                // here.
                Columns.ForEach(x => grid.ColumnDefinitions.Add(x.ToColumnDefinition().WithMinWidth(_statisticsViewContext.IsHud ? 0 : StatsTableViewLogical.MinColumnWidth)));
                Rows.ForEach(x => grid.RowDefinitions.Add(x.ToRowDefinition().WithMinHeight(_statisticsViewContext.IsHud ? 0 : StatsTableViewLogical.MinRowHeight)));
                return grid;
            }
            else
            {
                var grid = new Grid();
                Columns.ForEach(x => grid.ColumnDefinitions.Add(x.ToColumnDefinition().WithMinWidth(_statisticsViewContext.IsHud ? 0 : StatsTableViewLogical.MinColumnWidth)));
                Rows.ForEach(x => grid.RowDefinitions.Add(x.ToRowDefinition().WithMinHeight(_statisticsViewContext.IsHud ? 0 : StatsTableViewLogical.MinRowHeight)));
                if (StatTable.DisplayAsTableInHud && _statisticsViewContext.IsHud)
                {
                    // The clipping border rounds the table's corners with a radius of 2. The child
                    // methods below unwrap this border to reach the grid.
                    return new ObteTia.ClippingBorder
                    {
                        CornerRadius = new CornerRadius(2),
                        Child = grid
                    };
                }
                return grid; 
            }
        }

        public override void AddChild(FrameworkElement rootView, FrameworkElement child)
        {
            // Unwraps the ClippingBorder produced by GetRootView when present, and casts the
            // result to Grid.
            var grid = (rootView is ObteTia.ClippingBorder ? rootView.Cast<ObteTia.ClippingBorder>().Child : rootView).Cast<Grid>();
            grid.Children.Add(child);
        }

        public override void RemoveChild(FrameworkElement rootView, FrameworkElement child)
        {
            var grid = (rootView is ObteTia.ClippingBorder ? rootView.Cast<ObteTia.ClippingBorder>().Child : rootView).Cast<Grid>();
            grid.Children.Remove(child);
        }

        public override IEnumerable<FrameworkElement> GetChildrenViews(FrameworkElement rootView)
        {
            var grid = (rootView is ObteTia.ClippingBorder ? rootView.Cast<ObteTia.ClippingBorder>().Child : rootView).Cast<Grid>();
            return grid.Children.Cast<FrameworkElement>();
        }

        /// <summary>
        /// Builds a debug string row by row from the shown border elements. Rows with no shown
        /// cells are skipped and add no line break. For each column, only the first element found
        /// in that row is printed.
        /// </summary>
        public string GetCellsString()
        {
            string result = null;
            for (var row = 0; row < Rows.Count; row++)
            {
                var rowCells = ShownCells.Values.Where(x => x.Row == row).ToList();
                if (rowCells.Count > 0)
                {
                    for (var column = 0; column < Columns.Count; column++)
                    {
                        var res = rowCells.FirstOrDefault(x => x.Column == column);
                        if (res != null)
                        {
                            if (res is BorderLogical)
                            {
                                // Prints the wrapped content rather than the border. Content that
                                // is null prints a placeholder word.
                                res = (res as BorderLogical).FirstChild;
                            }
                            if (res != null)
                            {
                                result += res.ToString() + "  ";
                            }
                            else
                            {
                                result += "Emty ";
                            }
                        }
                    }
                    result += "\n";
                }
            }
            // Concatenating onto a null string treats it as empty. The fallback appears only when
            // no row contributed any text.
            return result ?? "no_shown_cells";
        }

        public Thickness GetPadding(StatsTableCell cell)
        {
            // When custom gaps are enabled in the HUD, the cell's own padding is ignored and both
            // offsets are derived from the vertical gap setting. A gap of 5 gives left 5 and top
            // 2, with right and bottom 0.
            return ConfigHudGeneral.I.CustomGapBetweenStats && _statisticsViewContext.IsHud
                ? new Thickness(ConfigHudGeneral.I.GapBetweenStatsY, ConfigHudGeneral.I.GapBetweenStatsY - 3, 0, 0)
                : cell.Padding.ToThickness();
        }
    }
}
