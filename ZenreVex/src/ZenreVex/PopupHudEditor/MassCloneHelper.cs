/*
 * Clones selected HUD stat cells, whole page items or any filter container, and gives each clone
 * its own copy of the filter it points to. Every public entry point ends up in CloneFilter, which
 * keeps a per-instance map from original filter id to clone id, so a filter shared by several
 * cells is cloned and saved once per helper. A clone is narrowed either by criteria from the mass
 * clone dialog (positions, effective stack, players count) or by laying a template filter's action
 * rows, street details, hand options and hand strength over it. The same dialog criteria can also
 * go into the cloned cells' or item's display options.
 */
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ZenreVex.PopupHudEditor
{
    public class MassCloneHelper
    {
        /// <summary>
        /// Every position flag together; a dialog position equal to this, or zero, means no
        /// restriction and is skipped, and it is also what player preflop actions are reset to.
        /// </summary>
        private const Positions AllPositions = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 |
            Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;

        //pairs of info: ID of the original filter and ID of its clone
        private List<Tuple<int, int>> clonedFiltersByIds;

        /// <summary>
        /// Used only by CloneFilter to find and overwrite existing filters whose name matches a new
        /// clone.
        /// </summary>
        private Repository<Filter> filterRep;

        /// <summary>One mass clone: each filter met is cloned once (the clones kept by the original's id), into the filters' repository.</summary>
        public MassCloneHelper()
        {
            clonedFiltersByIds = new List<Tuple<int, int>>();
            filterRep = Workflow.Get<Repository<Filter>>();
        }

        /// <summary>
        /// Clones the selected cells, with display options applied per cell, and inserts them into
        /// the same table in new rows placed just below the lowest selected cell, keeping their
        /// relative layout.
        /// </summary>
        public void CloneSelectedCellsInserted(StatsTableViewModel vm, MassCloneDialogResult dialogResult)
        {
            var clonedTable = CloneCells(
                vm.SelectedCells.Select(x => x.GetModel()).ToList(), dialogResult, true);

            // First row under the selection: a cell at Row 2 with RowSpan 2 gives 4.
            int startRow = vm.SelectedCells.Max(x => x.Row + x.RowSpan);

            // Each AddRow call inserts at the same index, so a cloned table two rows high adds two
            // rows starting at startRow.
            for (int i = 0; i < clonedTable.RowCount; ++i)
            {
                vm.AddRow(startRow);
            }

            int minRowIndex = vm.SelectedCells.Min(x => x.Row);
            int minColIndex = vm.SelectedCells.Min(x => x.Column);

            // CloneCells rebased the clones to row 0 and column 0; shifting by startRow and by the
            // selection's leftmost column puts a clone of row 0, column 0 at row 4, column 1 when
            // the selection started at column 1.
            foreach (var cell in clonedTable.Cells)
            {
                cell.Column += minColIndex;
                cell.Row += startRow;

                vm.ReplaceCell(new StatsTableCellViewModel(vm, cell, vm.UndoRedoManager, false));
            }
        }

        /// <summary>
        /// Builds a new page item holding only the cloned selected cells, so the display conditions
        /// go on the item as a whole rather than on each cell.
        /// </summary>
        public StatPageItemViewModel CloneSelectedCellsSeparate(StatPageItemViewModel vm, MassCloneDialogResult dialogResult)
        {
            if (vm == null)
                throw new ArgumentNullException(nameof(vm));

            if (dialogResult == null)
                throw new ArgumentNullException(nameof(dialogResult));

            // Passing false keeps CloneCells from writing display options per cell; they are set
            // once on the cloned item below.
            var statsTable = CloneCells(
                (vm.Content as StatsTableViewModel).SelectedCells.Select(x => x.GetModel()).ToList(), dialogResult, false);

            var clonedModel = vm.GetModel().CloneByProto();
            clonedModel.Content = statsTable;
            // Moves the clone to the origin while keeping its width and height.
            clonedModel.Bounds = new Rect(0, 0, clonedModel.Bounds.Width, clonedModel.Bounds.Height);

            if (dialogResult.ApplyDisplayConditions)
            {
                if (dialogResult.CloneByParameters)
                {
                    SetDisplayOptions(clonedModel.GetOrCreateDisplayOptions(), dialogResult);
                }
            }

            return StatPageItemViewModelFactory.GetViewModel(clonedModel, vm.UndoRedoManager, vm.Parent);
        }

        /// <summary>
        /// Clones any filter container and points the clone at a cloned filter; when FilterId
        /// resolves to no filter the clone keeps the old id.
        /// </summary>
        public T Clone<T>(T obj, MassCloneDialogResult dialogRes) where T : IFilterContainer
        {
            if (dialogRes == null)
                throw new ArgumentNullException(nameof(dialogRes));

            var clon = obj.CloneByProto();

            var filterToClone = clon.FilterId.GetEntity<Filter>();
            if (filterToClone != null)
                clon.FilterId = CloneFilter(filterToClone, dialogRes).Id;

            return clon;
        }

        /// <summary>
        /// Returns a new table just large enough for the cells, with each clone moved so the
        /// selection's top-left corner becomes row 0, column 0.
        /// </summary>
        public StatsTable CloneCells(List<StatsTableCell> cellsToClone, MassCloneDialogResult dialogRes, bool applyDisplayOptions = true)
        {
            if (dialogRes == null)
                throw new ArgumentNullException(nameof(dialogRes));

            int minColIndex = int.MaxValue;
            int maxColIndex = 0;
            int minRowIndex = int.MaxValue;
            int maxRowIndex = 0;

            // Bounds are exclusive on the right and bottom: cells at (row 2, col 1) and (row 3,
            // col 2, ColumnSpan 2) give columns 1 to 4 and rows 2 to 4, so a table 3 columns wide
            // and 2 rows high.
            foreach (var cell in cellsToClone)
            {
                if (cell.Column < minColIndex)
                    minColIndex = cell.Column;

                if (cell.Column + cell.ColumnSpan > maxColIndex)
                    maxColIndex = cell.Column + cell.ColumnSpan;

                if (cell.Row < minRowIndex)
                    minRowIndex = cell.Row;

                if (cell.Row + cell.RowSpan > maxRowIndex)
                    maxRowIndex = cell.Row + cell.RowSpan;
            }

            StatsTable statsTable = new StatsTable(maxColIndex - minColIndex, maxRowIndex - minRowIndex);

            //we need to clone Filter and assign new FilterId to clon's FilterId
            foreach (var cell in cellsToClone)
            {
                // A failure on one cell is logged and that cell is left out, so the rest of the
                // selection is still cloned.
                try
                {
                    var cellClon = cell.CloneByProto();

                    // The id comes from the clone's IFilterContainer content or, failing that,
                    // from the original cell's IMultiEntityContainer content.
                    var filterId = (cellClon.Content as IFilterContainer)?.FilterId ??
                        (cell.Content as IMultiEntityContainer)?.EntityId;

                    if (filterId != null)
                    {
                        var filterToClone = filterId.Value.GetEntity<Filter>();
                        if (filterToClone != null)
                        {
                            // Cells pointing at the same filter get the same clone, because
                            // CloneFilter returns the one it already made.
                            int newFilterId = CloneFilter(filterToClone, dialogRes).Id;

                            if (cellClon.Content is IFilterContainer)
                                (cellClon.Content as IFilterContainer).FilterId = newFilterId;
                            else if (cellClon.Content is IMultiEntityContainer<Filter>)
                                (cellClon.Content as IMultiEntityContainer<Filter>).EntityId = newFilterId;
                        }
                    }

                    cellClon.Row -= minRowIndex;
                    cellClon.Column -= minColIndex;
                    statsTable.ReplaceCell(cellClon);

                    if (applyDisplayOptions && dialogRes.ApplyDisplayConditions && dialogRes.CloneByParameters)
                    {
                        SetDisplayOptions(cellClon.GetOrCreateDisplayOptions(), dialogRes);
                    }
                }
                catch (Exception ex)
                {
                    LogSessions.Editor.LogExceptionUnique("in MassCloneHelper.CloneCells", ex);
                }
            }

            return statsTable;
        }

        /// <summary>
        /// Writes into displayOptions only the criteria the dialog actually narrows, leaving the
        /// rest unchanged, and returns the same object.
        /// </summary>
        public DisplayOptions SetDisplayOptions(DisplayOptions displayOptions, MassCloneDialogResult dialogRes)
        {
            if (dialogRes.PlayerPosition > 0 && dialogRes.PlayerPosition != AllPositions)
                displayOptions.Position = dialogRes.PlayerPosition;

            if (dialogRes.VillainPosition > 0 && dialogRes.VillainPosition != AllPositions)
                displayOptions.HerosPosition = dialogRes.VillainPosition;

            // A range of zero to infinity means no stack limit; otherwise the flag picks which of
            // the two range/unit pairs is set.
            if (!dialogRes.EffStackOnFirstActionRange.IsZeroToInf)
            {
                if (dialogRes.IsEffStackAmongVpiped)
                {
                    displayOptions.EffStackOnFirstActionAmongVpipedRange = dialogRes.EffStackOnFirstActionRange.Clone();
                    displayOptions.IsEffStackOnFirstActionAmongVpipedInBB = dialogRes.IsStacksizeInBB;
                }
                else
                {
                    displayOptions.EffStackOnFirstActionRange = dialogRes.EffStackOnFirstActionRange.Clone();
                    displayOptions.IsEffStackOnFirstActionInBB = dialogRes.IsStacksizeInBB;
                }
            }

            // A range of 2 to 10 players means no limit.
            if (!dialogRes.PlayersCount.IsFrom2To10)
                displayOptions.InitialPlayersRange = dialogRes.PlayersCount.Clone();

            return displayOptions;
        }

        /// <summary>
        /// Returns the existing clone if this filter was already cloned by this helper, otherwise
        /// creates, records and saves a new one.
        /// </summary>
        public Filter CloneFilter(Filter filter, MassCloneDialogResult dialogRes)
        {
            if (filter == null)
                throw new ArgumentNullException(nameof(filter));

            // The cache lookup means a second call with the same filter returns the first clone,
            // even with different dialog settings.
            int cloneId = clonedFiltersByIds.FirstOrDefault(x => x.Item1 == filter.Id)?.Item2 ?? 0;
            if (cloneId != 0)
                return cloneId.GetFilter();

            Filter clon = dialogRes.CloneByCustomFilter
                ? CloneByCustomFilter(filter, dialogRes.CustomFilter, dialogRes.GetNewFilterName(filter.Name))
                : CloneByCriteria(filter,
                    dialogRes.PlayerPosition,
                    dialogRes.VillainPosition,
                    dialogRes.EffStackOnFirstActionRange,
                    dialogRes.IsStacksizeInBB,
                    dialogRes.IsEffStackAmongVpiped,
                    dialogRes.PlayersCount,
                    dialogRes.GetNewFilterName(filter.Name));

            // The mapping is recorded before SaveEntity and before any overwrite, and both steps
            // below use it.
            clonedFiltersByIds.Add(new Tuple<int, int>(filter.Id, clon.Id));

            clon.SaveEntity();

            if (dialogRes.OverwriteExistingFiltersWithSameName)
            {
                // Each other filter with the clone's name gets the clone's content; the cache
                // entry is remapped so later lookups of the original resolve to the overwritten
                // filter's id.
                foreach (var filterForOverwrite in filterRep.ListObjects.Where(x => x.Name == clon.Name && clon != x).ToList())
                {
                    var oldIdInTuple = clonedFiltersByIds.FirstOrDefault(x => x.Item2 == clon.Id);
                    if (oldIdInTuple != null)
                    {
                        clonedFiltersByIds.Remove(oldIdInTuple);
                        clonedFiltersByIds.Add(new Tuple<int, int>(oldIdInTuple.Item1, filterForOverwrite.Id));
                    }

                    filterRep.Overwrite(clon, filterForOverwrite);
                }
            }

            return clon;
        }

        /// <summary>
        /// Clones the filter through the factory, then adds only the restrictions that differ from
        /// the unrestricted defaults: all positions, a zero-to-infinity stack range and 2 to 10
        /// players.
        /// </summary>
        public Filter CloneByCriteria(Filter filterToClone, Positions playerPosition, Positions villainPosition,
            Range playerEffStacksize, bool isEffStackInBB, bool isEffStackAmongVpiped, Range playersCount, string newFilterName)
        {
            if (filterToClone == null)
                throw new ArgumentNullException(nameof(filterToClone));

            Filter clon = Workflow.Get<Factory<Filter>>().CloneObject(newFilterName, filterToClone, false);

            if (playerPosition > 0 && playerPosition != AllPositions)
            {
                clon.HandOptions.AddOrSet(HandOptionParameters.PlayersPosition, (int)playerPosition);

                //usually players position is already set to None, but in some rare cases that's not true
                clon.GetAllActions(Streets.Preflop).Where(x => x.IsPlayersAction)
                    .ForEach(x => x.Positions = AllPositions);
            }

            // Villain position goes on every preflop action that is not the player's.
            if (villainPosition > 0 && villainPosition != AllPositions)
            {
                clon.GetAllActions(Streets.Preflop).Where(x => !x.IsPlayersAction)
                    .ForEach(x => x.Positions = villainPosition);
            }

            // Each end of the stack range is set only if it is finite and non-zero: a range of 20
            // to infinity in BB, not among VPIPed, sets just EffStacksizeInBBLeft to 20 on each of
            // the player's first actions.
            if (!playerEffStacksize.IsZeroToInf)
            {
                foreach (var firstAction in clon.GetFirstActions(x => x.IsPlayersAction).NotNull())
                {
                    if (!(playerEffStacksize.Left.IsAlmostZero(0.00001)))
                    {
                        firstAction.Pars.AddOrSet(
                            isEffStackAmongVpiped
                                ? (isEffStackInBB ? ActionParameters.EffStacksizeAmongVpipedInBBLeft
                                    : ActionParameters.EffStacksizeAmongVpipedInMLeft)
                                : (isEffStackInBB ? ActionParameters.EffStacksizeInBBLeft
                                    : ActionParameters.EffStacksizeInMLeft), playerEffStacksize.Left);
                    }

                    if (!double.IsPositiveInfinity(playerEffStacksize.Right))
                    {
                        firstAction.Pars.AddOrSet(
                            isEffStackAmongVpiped
                                ? (isEffStackInBB ? ActionParameters.EffStacksizeAmongVpipedInBBRight
                                    : ActionParameters.EffStacksizeAmongVpipedInMRight)
                                : (isEffStackInBB ? ActionParameters.EffStacksizeInBBRight
                                    : ActionParameters.EffStacksizeInMRight), playerEffStacksize.Right);
                    }
                }
            }

            // Each end is written only when it narrows the 2 to 10 default: a range of 3 to 10
            // sets only PlayersInHandLeft to 3.
            if (!playersCount.IsFrom2To10)
            {
                if (!playersCount.Left.IsAlmostEqual(2))
                {
                    clon.HandOptions.AddOrSet(HandOptionParameters.PlayersInHandLeft, playersCount.Left.RoundDeviation());
                }

                if (playersCount.Right < 9.999999)
                {
                    clon.HandOptions.AddOrSet(HandOptionParameters.PlayersInHandRight, playersCount.Right.RoundDeviation());
                }
            }

            return clon;
        }

        /// <summary>
        /// Makes a renamed copy of the filter through the factory, then overlays the template on
        /// it.
        /// </summary>
        private Filter CloneByCustomFilter(Filter filterToClone, Filter template, string newFilterName)
        {
            if (filterToClone == null)
                throw new ArgumentNullException(nameof(filterToClone));

            if (template == null)
                throw new ArgumentNullException(nameof(template));

            Filter filterCopy = Workflow.Get<Factory<Filter>>().CloneObject(newFilterName, filterToClone);
            ImposeActionOnFilter(filterCopy, template);

            return filterCopy;
        }

        //assumes that filter is from db and it's ok to modify and save without cloning
        //does not save filter
        public Filter ImposeActionOnFilter(Filter filter, Filter template)
        {
            if (filter == null)
                throw new ArgumentNullException(nameof(filter));

            if (template == null)
                throw new ArgumentNullException(nameof(template));

            // Works on the result of Clone, so rows, actions and details moved into filter come
            // from that result rather than from the caller's template object.
            template = new ObjectCopierProto().Clone(template);

            foreach (var templateRow in template.Streets)
            {
                if (templateRow.ActionRows.Count > 0)
                {
                    var templRows = templateRow.ActionRows;
                    var filterRows = filter.GetOrCreateStreetOptions(templateRow.Street).ActionRows;
                    foreach (var row in templRows)
                    {
                        if (filterRows.Count > templRows.IndexOf(row))
                            ImposeAction(row.Actions, filterRows.ElementAt(templRows.IndexOf(row)).Actions);
                        else
                            filterRows.Add(row);
                    }
                }

                // Street details are replaced as a whole, and only when the template's are set and
                // not default.
                if (templateRow.StreetDetails != null && !templateRow.StreetDetails.IsDefault())
                    filter.GetOrCreateStreetOptions(templateRow.Street).StreetDetails = templateRow.StreetDetails;
            }

            if (!template.IsHandOptionsDefault())
            {
                // Hand options are merged key by key; the template's value wins on a shared key
                // and the filter's other keys stay.
                template.HandOptions.ForEach(x => filter.HandOptions.AddOrSet(x.Key, x.Value));
            }

            if (!template.HandStregth.IsDefault())
                filter.HandStregth = template.HandStregth;

            return filter;
        }

        /// <summary>
        /// Replaces actions by position: with 2 template actions and 3 filter actions, the first
        /// two are replaced and the third is kept; with more template actions than filter actions,
        /// the extras are appended.
        /// </summary>
        public void ImposeAction(List<ActionInFilter> actionsTemplate,
            List<ActionInFilter> actionsInFilter)
        {
            foreach (var action in actionsTemplate)
            {
                int actIndex = actionsTemplate.IndexOf(action);
                if (actionsInFilter.Count > actIndex)
                {
                    // RemoveAt followed by Insert at the same index swaps the action in place
                    // without shifting the ones after it.
                    actionsInFilter.RemoveAt(actIndex);
                    actionsInFilter.Insert(actIndex, action);
                }
                else
                    actionsInFilter.Add(action);
            }
        }
    }
}
