using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatsTableViewModel : ViewModelBase<StatsTable>, IDropReceiver<PostflopDiagramDragInfo>, IActualSizeObserver, IMultipleFiltersContainer, IMassCloneable, IKeyboardScope
    {
        public IEnumerable<int> GetFilterIds() => Cells.Select(x => x.Content).OfType<IFilterContainer>().Select(x => x.GetFilterId());

        public IEnumerable<int> GetSelectedFilterIds() => SelectedCells.Select(x => x.Content).OfType<IFilterContainer>().Select(x => x.GetFilterId());

        public ViewModelBase MassClone(MassCloneDialogResult dialogResult, object parent, MassCloneHelper massCloneHelper)
        {
            return new StatsTableViewModel(massCloneHelper.CloneCells(GetModel().Cells, dialogResult), UndoRedoManager, parent);
        }

        public bool CheckOverlay()
        {
            if (HasOverlayedCells()) throw new InvalidOperationException("Last operation caused overlay of two or more cells");
            return true;
        }

        public bool HasOverlayedCells()
        {
            for (var i = 0; i < Cells.Count; i++)
            {
                var firstCell = Cells[i];
                for (var j = i + 1; j < Cells.Count; j++)
                {
                    var secondCell = Cells[j];
                    if (firstCell.Intersects(secondCell.Column, secondCell.Row, secondCell.ColumnSpan, secondCell.RowSpan)) return true;
                }
            }
            return false;
        }

        private void HighlightCell(StatsTableCellViewModel cell)
        {
            if (cell.IsHighLighted)
            {
                if (!HighlightedCells.Contains(cell)) HighlightedCells.Add(cell);
            }
            else
            {
                HighlightedCells.RemoveIfExists(cell);
            }
        }

        public void UnhighlightAllCells()
        {
            HighlightedCells.ToList().ForEach(c => c.IsHighLighted = false);
        }

        bool IKeyboardScope.OnKeyPressed(KeyEventArgs e)
        {
            if (e.Key.IsArrow() && FocusedCell != null)
            {
                StatsTableCellViewModel leftCell = null;
                if (e.Key == Key.Left) leftCell = GetLeftNeightbour(FocusedCell);
                else if (e.Key == Key.Up) leftCell = GetUpperNeightbour(FocusedCell);
                else if (e.Key == Key.Right) leftCell = GetRightNeightbour(FocusedCell);
                else if (e.Key == Key.Down) leftCell = GetBottomNeightbour(FocusedCell);

                if (leftCell != null)
                {
                    FocusCell(leftCell.Column, leftCell.Row);
                    return true;
                }
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.X && CutCommand.CanExecute(null))
            {
                CutCommand.Execute(null);
                return true;
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.V && PasteCommand.CanExecute(null))
            {
                PasteCommand.Execute(null);
                return true;
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.C && CopyCommand.CanExecute(null))
            {
                CopyCommand.Execute(null);
                return true;
            }
            else if (Keyboard.Modifiers == ModifierKeys.Shift && e.Key == Key.X && CloneAndReplaceCommand.CanExecute(FocusedCell))
            {
                CloneAndReplaceCommand.Execute(FocusedCell);
            }
            return false;
        }

        public StatsTableCellViewModel GetLeftNeightbour(StatsTableCellViewModel cell) => Cells.FirstOrDefault(c => c.Column == cell.Column - 1 && c.Row == cell.Row);
        public StatsTableCellViewModel GetUpperNeightbour(StatsTableCellViewModel cell) => Cells.FirstOrDefault(c => c.Row == cell.Row - 1 && c.Column == cell.Column);
        public StatsTableCellViewModel GetRightNeightbour(StatsTableCellViewModel cell) => Cells.FirstOrDefault(c => c.Column == cell.Column + cell.ColumnSpan && c.Row == cell.Row);
        public StatsTableCellViewModel GetBottomNeightbour(StatsTableCellViewModel cell) => Cells.FirstOrDefault(c => c.Row == cell.Row + cell.RowSpan && c.Column == cell.Column);

        #region Execute/CanExecute callbacks

        private void Add(StatsTableCell cell)
        {
            AddCell(new StatsTableCellViewModel(this, cell, UndoRedoManager));
        }

        private bool CanAddCell()
        {
            return SelectedCells.Any(c => !ContainsContent(c));
        }

        private void AddColumnBeforeSelected()
        {
            AddColumn(FocusedCell.Column);
        }

        private bool CanAddColumnBeforeSelected()
        {
            return FocusedCell != null && !(FocusedCell.Column > FocusedCell.ParentTable.ColumnsCount);
        }

        private void AddColumnAfterSelected()
        {
            AddColumn(FocusedCell.Column + 1 + FocusedCell.ColumnSpan - 1);
        }

        private bool CanAddColumnAfterSelected()
        {
            return FocusedCell != null && !(FocusedCell.Column + 1 + FocusedCell.ColumnSpan - 1 > FocusedCell.ParentTable.ColumnsCount);
        }

        private bool CanRemoveSelectedColumns()
        {
            return FocusedCell != null && ColumnsCount > 1;
        }

        private void RemoveSelectedColumns()
        {
            DeleteColumns(SelectedCells.Distinct(c => c.Column).ToList());
        }

        private bool HasMultipleSelectedCells()
        {
            return SelectedCells != null && SelectedCells.Count > 1;
        }

        private bool CanMergeCells()
        {
            return SelectedCells != null && SelectedCells.Count > 1;
        }

        private void MergeSelected()
        {
            MergeCells(SelectedCells.ToList());
        }

        private bool CanUnmergeCells()
        {
            return SelectedCells != null && SelectedCells.Count > 1 && IsCellsMakeRectangle(SelectedCells);
        }

        private void UnmergeSelected()
        {
            UnmergeCells(SelectedCells.ToList());
        }

        private void AddRowBeforeSelected()
        {
            AddRow(FocusedCell.Row);
        }

        private bool CanAddRowBeforeSelected()
        {
            return FocusedCell != null && !(FocusedCell.Row > FocusedCell.ParentTable.RowsCount);
        }

        private void AddRowAfterSelected()
        {
            AddRow(FocusedCell.Row + 1 + FocusedCell.RowSpan - 1);
        }

        private bool CanAddRowAfterSelected()
        {
            return FocusedCell != null && !(FocusedCell.Row + 1 + FocusedCell.RowSpan - 1 > FocusedCell.ParentTable.RowsCount);
        }

        private bool CanRemoveSelectedRows()
        {
            return FocusedCell != null && RowsCount > 1;
        }

        private void RemoveSelectedRows()
        {
            DeleteRows(SelectedCells.Distinct(c => c.Row).ToList());
        }

        #region Copy/Paste

        private bool CanCopy()
        {
            return !IsSelectionEmpty && SelectedCells.Any(c => ContainsContent(c));
        }

        private void Copy()
        {
            CopyCells(SelectedCells);
        }

        private bool CanCopyFormat()
        {
            return SelectedCells.Count > 0;
        }

        private void CopyFormat()
        {
            CopyCells(SelectedCells, true);
        }

        private bool CanCopyStyle()
        {
            return SelectedCells.Count > 0;
        }

        private bool CanPasteFormat()
        {
            return ZenreVex.Common.Buffer.GetData<CopyStatsTableCellsData>() != null && FocusedCell != null;
        }

        private bool CanClearFormat()
        {
            return FocusedCell != null && FocusedCell.HasStyle();
        }

        private bool CanPasteStyle()
        {
            return SelectedCells.Count > 0 && ZenreVex.Common.Buffer.HasData<CellStyle>();
        }

        private void ClearFormat()
        {
            ClearCells(SelectedCells);
        }

        private bool CanCut()
        {
            return SelectedCells.Count > 0;
        }

        private bool CanAddCellBehavior()
        {
            return FocusedCell != null;
        }
        #endregion
        #region Add Nickname/PostflopBBWB20/Stacksize/EffStacksize/EffStasksizeVsHero/Text

        private void AddNickname(StatsTableCellViewModel cell)
        {
            cell.Content = new NicknameCellContentViewModel(new NicknameCellContent(), UndoRedoManager, cell, true);
        }

        private void AddPostflopBBWB20(StatsTableCellViewModel cell)
        {
            cell.Content = new CashWinRateContentViewModel(new CashWinRateCellContent(), UndoRedoManager, cell, true);
        }

        private void AddStacksize(StatsTableCellViewModel cell)
        {
            cell.Content = new StacksizeCellContentViewModel(new StacksizeCellContent(), UndoRedoManager, cell, true);
        }

        private void AddEffStacksize(StatsTableCellViewModel cell)
        {
            cell.Content = new EffStacksizeCellContentViewModel(new EffStacksizeCellContent(), UndoRedoManager, cell, true);
        }

        private void AddEffStacksizeVsHero(StatsTableCellViewModel cell)
        {
            cell.Content = new EffStacksizeVsHeroCellContentViewModel(new EffStacksizeVsHeroCellContent(), UndoRedoManager, cell, true);
        }

        private void AddText(StatsTableCellViewModel cell)
        {
            cell.SetContent(new TextCellContentViewModel(new TextCellContent(), UndoRedoManager, this, true));
        }

        #endregion
        private void RemoveColumn(int column)
        {
            ShiftCells(column + 1, 0, -1, 0);
        }

        private void RemoveRow(int row)
        {
            ShiftCells(0, row + 1, 0, -1);
        }

#if false // left out: the RemoveCell of StatsTableViewModel.Cells.cs is built (README)
        private void RemoveCell(StatsTableCellViewModel cell)
        {
            RemoveCellConsiderSpan(cell, cell.Column + cell.ColumnSpan - 1, cell.Row + cell.RowSpan - 1);
        }

#endif
        private bool CanRemoveCell(StatsTableCellViewModel cell)
        {
            return cell.Column < ColumnsCount && cell.Row < RowsCount;
        }

        private bool CanRemoveColumn(StatsTableCellViewModel cell)
        {
            return cell.Column < ColumnsCount && cell.Row < RowsCount;
        }
        #endregion

        private void RefreshTableSize(StatsTableCellViewModel newCell)
        {
            ActualHeight += newCell.ActualHeight;
            ActualWidth += newCell.ActualWidth;
        }

        private void OnAlignmentChanged(AlignmentDialogViewModel sender, AlignmentDialogChangedEventArgs args)
        {

            if (m_isApplyingAlignment) return;
            m_isApplyingAlignment = true;

            using (var transaction = new UndoTransaction(UndoRedoManager, "Set alignment"))
            {
                SelectedCells.ForEach(c =>
                {
                    c.IsVLeftAlignment = args.NewVertical == EAlignmentVertical.Left;
                    c.IsVCenterAlignment = args.NewVertical == EAlignmentVertical.Center;
                    c.IsVRightAlignment = args.NewVertical == EAlignmentVertical.Right;

                    c.IsHTopAlignment = args.NewHorizontal == EAlignmentHorizontal.Top;
                    c.IsHCenterAlignment = args.NewHorizontal == EAlignmentHorizontal.Center;
                    c.IsHBottomAlignment = args.NewHorizontal == EAlignmentHorizontal.Bottom;
                });
            }

            m_isApplyingAlignment = false;
        }
    }
}
