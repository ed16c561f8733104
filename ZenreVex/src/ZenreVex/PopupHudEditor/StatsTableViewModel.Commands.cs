/*
 * Sets up the popup HUD table editor's commands and implements the handlers that put new content
 * into cells. InitCommands binds every command property to a handler and an enable check. Most
 * cell-content handlers take the target cell as the command parameter, while the blinds-vs-steal
 * and postflop diagram handlers act on FocusedCell. Insert handlers pick an existing entity
 * through a search dialog and leave the cell unchanged when it returns null. Create handlers build
 * a new entity through a workflow factory, place it in the cell and then open its editor. Paste
 * reads shared buffer data and, for a cut, also empties the source cells within the same undo
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using Common;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatsTableViewModel : ViewModelBase<StatsTable>, IDropReceiver<PostflopDiagramDragInfo>, IActualSizeObserver, IMultipleFiltersContainer, IMassCloneable, IKeyboardScope
    {
        public RelayCommand<StatsTableCellViewModel> CreateExpressionStatCommand { get; set; }

        public RelayCommand<StatsTableCellViewModel> InsertFilterCommand { get; set; }
        public RelayCommand<StatsTableCellViewModel> InsertBadgeCommand { get; set; }
        public RelayCommand<StatsTableCellViewModel> InsertExpressionStatCommand { get; set; }
        public RelayCommand<StatsTableCellViewModel> CloneCommand { get; set; }
        public RelayCommand<StatsTableCellViewModel> CloneAndReplaceCommand { get; set; }
        public RelayCommand<StatsTableCellViewModel> EditCommand { get; set; }

        public ICommand AddPostflopDiagramCommand { get; set; }
        public RelayCommand<StatsTableCellViewModel> AddNotesIconCommand { get; set; }
        public RelayCommand<StatsTableCellViewModel> AddNicknameCommand { get; set; }
        public RelayCommand<StatsTableCellViewModel> AddCashWinRateCommand { get; set; }
        public RelayCommand<StatsTableCellViewModel> AddStacksizeCommand { get; set; }
        public RelayCommand<StatsTableCellViewModel> AddEffStacksizeCommand { get; set; }
        public RelayCommand<StatsTableCellViewModel> AddEffStacksizeVsHeroCommand { get; set; }
        public RelayCommand<StatsTableCellViewModel> AddHandsCounterCommand { get; set; }
        public RelayCommand<Poker.ActionTypes> AddBlindsVsStealCommand { get; set; }

        /// <summary>
        /// The getter builds a new RelayCommand on every read instead of caching one.
        /// </summary>
        public ICommand MassCloneCommand
        {
            get { return new RelayCommand(MassCloneExecute, CanMassCloneExecute); }
        }

        /// <summary>
        /// The command properties declared in this file stay null until this runs, so it has to run
        /// before the view binds to them.
        /// </summary>
        private void InitCommands()
        {
            AddColumnLeftCommand = new RelayCommand(AddColumnBeforeSelected, CanAddColumnBeforeSelected);
            AddColumnRightCommand = new RelayCommand(AddColumnAfterSelected, CanAddColumnAfterSelected);
            DeleteColumnCommand = new RelayCommand(DeleteColumnExecute, CanRemoveSelectedColumns);
            DeleteColumnsCommand = new RelayCommand(RemoveSelectedColumns, CanRemoveSelectedColumns);
            AddRowAboveCommand = new RelayCommand(AddRowBeforeSelected, CanAddRowBeforeSelected);
            AddRowBelowCommand = new RelayCommand(AddRowAfterSelected, CanAddRowAfterSelected);
            DeleteRowCommand = new RelayCommand(DeleteRowExecute, CanRemoveSelectedRows);
            DeleteRowsCommand = new RelayCommand(RemoveSelectedRows, CanRemoveSelectedRows);
            MergeCellsCommand = new RelayCommand(MergeSelected, CanMergeCells);
            UnmergeCellsCommand = new RelayCommand(UnmergeSelected, CanUnmergeCells);
            CopyCommand = new RelayCommand(Copy, CanCopy);
            CutCommand = new RelayCommand(CopyFormat, CanCut);
            PasteCommand = new RelayCommand(PasteExecute, CanPasteFormat);
            CopyStyleCommand = new RelayCommand(CopyStyleExecute, CanCopyStyle);
            PasteStyleCommand = new RelayCommand(PasteStyleExecute, CanPasteStyle);
            ClearCommand = new RelayCommand(ClearFormat, CanClearFormat);
            AddPostflopDiagramCommand = new RelayCommand(AddPostflopDiagramExecute, CanAddCellBehavior);
            // These enable checks call methods on the parameter itself, so their result depends on
            // which cell the view passes in.
            CreateFilterCommand = new RelayCommand<StatsTableCellViewModel>(CreateFilterExecute, x => x.CanInsertFilter());
            CreateBadgeCommand = new RelayCommand<StatsTableCellViewModel>(CreateBadgeExecute, x => x.CanInsertBadge());
            CreateExpressionStatCommand = new RelayCommand<StatsTableCellViewModel>(CreateExpressionStatExecute, x => x.CanInsertExpressionStat());
            InsertFilterCommand = new RelayCommand<StatsTableCellViewModel>(InsertFilterExecute, x => x.CanInsertFilter());
            InsertBadgeCommand = new RelayCommand<StatsTableCellViewModel>(InsertBadgeExecute, x => x.CanInsertBadge());
            InsertExpressionStatCommand = new RelayCommand<StatsTableCellViewModel>(InsertExpressionStatExecute, x => x.CanInsertExpressionStat());
            // Edit, clone and clone-and-replace pass the work straight to the cell, which decides
            // for itself whether the action is allowed.
            EditCommand = new RelayCommand<StatsTableCellViewModel>(x => x.Edit(), x => x.CanEdit());
            CloneCommand = new RelayCommand<StatsTableCellViewModel>(x => x.Clone(), x => x.CanClone());
            CloneAndReplaceCommand = new RelayCommand<StatsTableCellViewModel>(x => x.CloneAndReplace(), x => x.CanClone());
            // Commands built without a predicate, such as this one and the next four, report
            // themselves as always executable.
            AddNotesIconCommand = new RelayCommand<StatsTableCellViewModel>(x => x.AddNotesIcon());
            AddNicknameCommand = new RelayCommand<StatsTableCellViewModel>(AddNickname);
            AddCashWinRateCommand = new RelayCommand<StatsTableCellViewModel>(AddPostflopBBWB20);
            AddStacksizeCommand = new RelayCommand<StatsTableCellViewModel>(AddStacksize);
            AddEffStacksizeCommand = new RelayCommand<StatsTableCellViewModel>(AddEffStacksize);
            AddEffStacksizeVsHeroCommand = new RelayCommand<StatsTableCellViewModel>(AddEffStacksizeVsHero);
            AddHandsCounterCommand = new RelayCommand<StatsTableCellViewModel>(AddHandsCounterExecute, x => false);
            // The ActionTypes parameter only chooses the content. Whether the command is enabled
            // depends only on CanAddCellBehavior.
            AddBlindsVsStealCommand = new RelayCommand<Poker.ActionTypes>(AddBlindsVsStealExecute, x => CanAddCellBehavior());
        }

        public void PasteExecute()
        {
            // Only data stored as CopyStatsTableCellsData counts; when the buffer returns null,
            // nothing is pasted.
            var data = ZenreVex.Common.Buffer.GetData<CopyStatsTableCellsData>();

            if(data == null)
                return;

            // The transaction groups the paste and, for a cut, the clearing of the source cells
            // into one undo step.
            using (var transaction = new UndoTransaction(UndoRedoManager,"PasteExecute"))
            {
                // The target cells are filled before the source is cleared, so data.Cells is read
                // in full before any source cell is emptied.
                PasteCells(data.Cells);
                if (data.ToCut)
                {
                    var initialCells = new List<StatsTableCellViewModel>();
                    foreach (var cell in data.Cells)
                    {
                        // Copied cell positions are relative to the copied block, so the block's
                        // origin is added back. For example, a cell at column 1, row 0 with origin
                        // column 3, row 2 maps to source cell (4, 2).
                        var c = data.ParentTable.GetCell(cell.Column + data.InitialColumnInParentTable, cell.Row + data.InitialRowInParentTable);
                        // Source positions that the parent table no longer returns a cell for are
                        // skipped.
                        if(c == null)
                            continue;
                        initialCells.Add(c);
                    }
                    // The source cells are first cleared and then unmerged, in that order, within
                    // the same transaction.
                    data.ParentTable.ClearCells(initialCells);
                    data.ParentTable.UnmergeCells(initialCells);
                    // Any remaining content in the source cells that supports templatable fonts
                    // gets its template fonts set up again.
                    initialCells.Select(x => x.Content).OfType<IHasTemplatableFontOptionsViewModel>().ForEach(StatsTableCellFontOptionsViewModel.InitTemplateFonts);
                    // Focus and selection are removed from the emptied source cells.
                    initialCells.ForEach(x =>
                    {
                        x.IsFocused = false;
                        x.IsSelected = false;
                    });
                    // Resetting the flag on the data object means the source-clearing branch will
                    // not run again for this object.
                    data.ToCut = false;
                }
            }
            
        }

        public void InsertFilterExecute(StatsTableCellViewModel cell)
        {
            // The dialog's return value is the only signal of cancellation. A null result leaves
            // the cell as it was.
            var filter = SearchMultiEntityDialogService.ShowFilterSearchDialog();

            if(filter == null)
                return;

            cell.SetContent(new FilterCellContentViewModel(new StatCellContent<Filter>(filter), UndoRedoManager, cell));
        }

        public void InsertBadgeExecute(StatsTableCellViewModel cell)
        {
            var entity = SearchMultiEntityDialogService.ShowSearchDialog<Badge>();

            if(entity == null)
                return;

            // Unlike the filter and expression stat handlers, the badge content view model is
            // created without the undo manager.
            cell.SetContent(new BadgeCellContentViewModel(new BadgeCellContent(entity), true, cell));
        }

        public void InsertExpressionStatExecute(StatsTableCellViewModel cell)
        {
            var entity = SearchMultiEntityDialogService.ShowSearchDialog<ExpressionStat>();

            if (entity == null)
                return;

            cell.SetContent(new ExpressionStatCellContentViewModel(new StatCellContent<ExpressionStat>(entity), UndoRedoManager, cell));
        }

        /// <summary>
        /// Uses the same filter search dialog as InsertFilterExecute, but the cell stores only the
        /// chosen filter's Id.
        /// </summary>
        public void AddHandsCounterExecute(StatsTableCellViewModel cell)
        {
            var filter = SearchMultiEntityDialogService.ShowFilterSearchDialog();

            if (filter == null)
                return;

            cell.SetContent(new HandsCounterCellContentViewModel(new HandsCounterCellContent() {FilterId = filter.Id }, UndoRedoManager, cell));
        }

        /// <summary>Puts a blinds vs steal cell of the action given in the focused cell (undoable).</summary>
        public void AddBlindsVsStealExecute(Poker.ActionTypes actionType)
        {
            // EditorFactory picks the view model that matches the content type. The target is
            // FocusedCell, not a command parameter.
            FocusedCell.SetContent(EditorFactory.GetViewModel(new BlindsVsStealCellContent { ActionType = actionType }, UndoRedoManager, FocusedCell));
        }

        /// <summary>
        /// The new entity exists and is referenced by the cell, by Id, before its editor opens.
        /// </summary>
        public void CreateFilterExecute(StatsTableCellViewModel cell)
        {
            var entity = Workflow.Get<Factory<Filter>>().CreateObject();
            cell.SetContent(new FilterCellContentViewModel(new StatCellContent<Filter> {EntityId = entity.Id}, UndoRedoManager, cell));
            // The editor opens only after the cell content is set, so the cell already shows the
            // new filter while the user edits it.
            EditMultiEntity(entity);
        }

        public void CreateBadgeExecute(StatsTableCellViewModel cell)
        {
            var entity = Workflow.Get<Factory<Badge>>().CreateObject();
            cell.SetContent(EditorFactory.GetViewModel(new BadgeCellContent(entity), UndoRedoManager, cell));
            EditMultiEntity(entity);
        }

        public void CreateExpressionStatExecute(StatsTableCellViewModel cell)
        {
            var entity = Workflow.Get<Factory<ExpressionStat>>().CreateObject();
            // Badge and expression stat contents take the entity itself, while the filter content
            // above stores only the Id.
            cell.SetContent(EditorFactory.GetViewModel(new StatCellContent<ExpressionStat>(entity), UndoRedoManager, cell));
            EditMultiEntity(entity);
        }

        private void EditMultiEntity<T>(T entity) where T: MultiEntity
        {
            // The editor service is looked up for the exact entity type T, so each MultiEntity
            // subtype needs its own registered IMultiEntityEditorService.
            var service = Workflow.Get<IMultiEntityEditorService<T>>();
            service.ShowEditor(entity);
        }


        public void AddPostflopDiagramExecute()
        {
            // Starts from the postflop diagram settings last kept in the editor configuration.
            PostflopDiagramDragInfo dragData = ConfigPopupHudEditor.I.LastPostflopDiagramInfo.CloneByProto();

            // The drop position is set to the focused cell's column and row.
            dragData.DropColumn = FocusedCell.Column;
            dragData.DropRow = FocusedCell.Row;

            // Passing the data to Receive makes this command follow the same path as dropping a
            // diagram onto the focused cell.
            Receive(dragData);
        }
    }
}
