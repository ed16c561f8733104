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

        public ICommand MassCloneCommand
        {
            get { return new RelayCommand(MassCloneExecute, CanMassCloneExecute); }
        }

        private void InitCommands()
        {
            AddColumnLeftCommand = new RelayCommand(AddColumnLeftExecute, AddColumnLeftCanExecute);
            AddColumnRightCommand = new RelayCommand(AddColumnRightExecute, AddColumnRightCanExecute);
            DeleteColumnCommand = new RelayCommand(DeleteColumnExecute, DeleteColumnCanExecute);
            DeleteColumnsCommand = new RelayCommand(DeleteColumnsExecute, DeleteColumnsCanExecute);
            AddRowAboveCommand = new RelayCommand(AddRowAboveExecute, AddRowAboveCanExecute);
            AddRowBelowCommand = new RelayCommand(AddRowBelowExecute, AddRowBelowCanExecute);
            DeleteRowCommand = new RelayCommand(DeleteRowExecute, DeleteRowCanExecute);
            DeleteRowsCommand = new RelayCommand(DeleteRowsExecute, DeleteRowsCanExecute);
            MergeCellsCommand = new RelayCommand(MergeCellsExecute, MergeCellsCanExecute);
            UnmergeCellsCommand = new RelayCommand(UnmergeCellsExecute, UnmergeCellsCanExecute);
            CopyCommand = new RelayCommand(CopyExecute, CopyCanExecute);
            CutCommand = new RelayCommand(CutExecute, CutCanExecute);
            PasteCommand = new RelayCommand(PasteExecute, PasteCanExecute);
            CopyStyleCommand = new RelayCommand(CopyStyleExecute, CopyStyleCanExecute);
            PasteStyleCommand = new RelayCommand(PasteStyleExecute, PasteStyleCanExecute);
            ClearCommand = new RelayCommand(ClearExecute, ClearCanExecute);
            AddPostflopDiagramCommand = new RelayCommand(AddPostflopDiagramExecute, AddPostflopDiagramCanExecute);
            CreateFilterCommand = new RelayCommand<StatsTableCellViewModel>(CreateFilterExecute, x => x.CanInsertFilter());
            CreateBadgeCommand = new RelayCommand<StatsTableCellViewModel>(CreateBadgeExecute, x => x.CanInsertBadge());
            CreateExpressionStatCommand = new RelayCommand<StatsTableCellViewModel>(CreateExpressionStatExecute, x => x.CanInsertExpressionStat());
            InsertFilterCommand = new RelayCommand<StatsTableCellViewModel>(InsertFilterExecute, x => x.CanInsertFilter());
            InsertBadgeCommand = new RelayCommand<StatsTableCellViewModel>(InsertBadgeExecute, x => x.CanInsertBadge());
            InsertExpressionStatCommand = new RelayCommand<StatsTableCellViewModel>(InsertExpressionStatExecute, x => x.CanInsertExpressionStat());
            EditCommand = new RelayCommand<StatsTableCellViewModel>(x => x.Edit(), x => x.CanEdit());
            CloneCommand = new RelayCommand<StatsTableCellViewModel>(x => x.Clone(), x => x.CanClone());
            CloneAndReplaceCommand = new RelayCommand<StatsTableCellViewModel>(x => x.CloneAndReplace(), x => x.CanClone());
            AddNotesIconCommand = new RelayCommand<StatsTableCellViewModel>(x => x.AddNotesIcon());
            AddNicknameCommand = new RelayCommand<StatsTableCellViewModel>(AddNicknameExecute);
            AddCashWinRateCommand = new RelayCommand<StatsTableCellViewModel>(AddCashWinRateExecute);
            AddStacksizeCommand = new RelayCommand<StatsTableCellViewModel>(AddStacksizeExecute);
            AddEffStacksizeCommand = new RelayCommand<StatsTableCellViewModel>(AddEffStacksizeExecute);
            AddEffStacksizeVsHeroCommand = new RelayCommand<StatsTableCellViewModel>(AddEffStacksizeVsHeroExecute);
            AddHandsCounterCommand = new RelayCommand<StatsTableCellViewModel>(AddHandsCounterExecute, x => false);
        }

        public void PasteExecute()
        {
            var data = ZenreVex.Common.Buffer.GetData<CopyStatsTableCellsData>();

            if(data == null)
                return;

            using (var transaction = new UndoTransaction(UndoRedoManager,"PasteExecute"))
            {
                PasteCells(data.Cells);
                if (data.ToCut)
                {
                    var initialCells = new List<StatsTableCellViewModel>();
                    foreach (var cell in data.Cells)
                    {
                        var c = data.ParentTable.GetCell(cell.Column + data.InitialColumnInParentTable, cell.Row + data.InitialRowInParentTable);
                        if(c == null)
                            continue;
                        initialCells.Add(c);
                    }
                    data.ParentTable.ClearCells(initialCells);
                    data.ParentTable.UnmergeCells(initialCells);
                    initialCells.Select(x => x.Content).OfType<IHasTemplatableFontOptionsViewModel>().ForEach(StatsTableCellFontOptionsViewModel.InitTemplateFonts);
                    initialCells.ForEach(x =>
                    {
                        x.IsFocused = false;
                        x.IsSelected = false;
                    });
                    data.ToCut = false;
                }
            }
            
        }

        public void InsertFilterExecute(StatsTableCellViewModel cell)
        {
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

            cell.SetContent(new BadgeCellContentViewModel(new BadgeCellContent(entity), true, cell));
        }

        public void InsertExpressionStatExecute(StatsTableCellViewModel cell)
        {
            var entity = SearchMultiEntityDialogService.ShowSearchDialog<ExpressionStat>();

            if (entity == null)
                return;

            cell.SetContent(new ExpressionStatCellContentViewModel(new StatCellContent<ExpressionStat>(entity), UndoRedoManager, cell));
        }

        public void AddHandsCounterExecute(StatsTableCellViewModel cell)
        {
            var filter = SearchMultiEntityDialogService.ShowFilterSearchDialog();

            if (filter == null)
                return;

            cell.SetContent(new HandsCounterCellContentViewModel(new HandsCounterCellContent() {FilterId = filter.Id }, UndoRedoManager, cell));
        }

        public void CreateFilterExecute(StatsTableCellViewModel cell)
        {
            var entity = Workflow.Get<Factory<Filter>>().CreateObject();
            cell.SetContent(new FilterCellContentViewModel(new StatCellContent<Filter> {EntityId = entity.Id}, UndoRedoManager, cell));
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
            cell.SetContent(EditorFactory.GetViewModel(new StatCellContent<ExpressionStat>(entity), UndoRedoManager, cell));
            EditMultiEntity(entity);
        }

        private void EditMultiEntity<T>(T entity) where T: MultiEntity
        {
            var service = Workflow.Get<IMultiEntityEditorService<T>>();
            service.ShowEditor(entity);
        }


        public void AddPostflopDiagramExecute()
        {
            PostflopDiagramDragInfo dragData = ConfigPopupHudEditor.I.LastPostflopDiagramInfo.CloneByProto();

            dragData.DropColumn = FocusedCell.Column;
            dragData.DropRow = FocusedCell.Row;

            Receive(dragData);
        }
    }
}
