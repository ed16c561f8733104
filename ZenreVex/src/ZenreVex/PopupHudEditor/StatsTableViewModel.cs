using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using Newtonsoft.Json.Linq;
using System.Windows.Threading;
using Common.Helpers;
using Color = System.Windows.Media.Color;
using Vector = System.Windows.Vector;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatsTableViewModel : ViewModelBase<StatsTable>, IDropReceiver<PostflopDiagramDragInfo>, IActualSizeObserver, IMultipleFiltersContainer, IMassCloneable, IKeyboardScope
    {
        public int MinColumn => this.GetCells().Select(_ => _.Column).DefaultIfEmpty(0).Min();
        public int MaxColumn => this.GetCells().Select(_ => _.Column + _.ColumnSpan - 1).DefaultIfEmpty(0).Max();
        public int MinRow => this.GetCells().Select(_ => _.Row).DefaultIfEmpty(0).Min();
        public int MaxRow => this.GetCells().Select(_ => _.Row + _.RowSpan - 1).DefaultIfEmpty(0).Max();

        #region Exposed methods

        public void ClearContent()
        {
            var cellsToClear = SelectedCells.ToList();
            if (cellsToClear.Any() == false)
                return;

            cellsToClear.ForEach(cell => cell.Clear());
        }

#if false // left out: the SetColumnsCount and SetRowsCount of StatsTableViewModel.Cells.cs are built (README)
        public void SetColumnsCount(int column)
        {
            var diff = Math.Max(memColumnsCount, Math.Max(MaxColumn + 1, column)) - Math.Max(MaxColumn + 1, column);
            for (int i = 0; i < diff; i++)
            {
                var cell = this.GetCells().Find(_ => (_.Column == Math.Max(0, ColumnsCount - i - 1)) && (_.ColumnSpan == 1));
                RemoveCell(cell);
            }


            ColumnsCount = Math.Max(MaxColumn + 1, column);
        }

        public void SetRowsCount(int row)
        {
            var diff = Math.Max(memRowsCount, Math.Max(MaxRow + 1, row)) - Math.Max(MaxRow + 1, row);
            for (int i = 0; i < diff; i++)
            {
                var cell = this.GetCells().Find(_ => (_.Row == Math.Max(0, RowsCount - i - 1)) && (_.RowSpan == 1));
                RemoveCell(cell);
            }

            RowsCount = Math.Max(MaxRow + 1, row);
        }
#endif

        #endregion

        protected StatsTableCellViewModel CreateCellViewModel(StatsTableCell cell)
        {
            var vm = new StatsTableCellViewModel(this, cell, UndoRedoManager);

            if (StaticHelper.IsInDesignMode == false)
                vm.OnMouseOverChanged += onMouseOverChanged;

            return vm;
        }

        protected void onMouseOverChanged(StatsTableCellViewModel cell)
        {
            foreach (var currCell in Cells)
            {
                if (currCell.IsMouseOver)
                {
                    if (previousMouseOverCell != null)
                        previousMouseOverCell.IsMouseOver = false;
                    previousMouseOverCell = currCell;
                    break;
                }
            }
            if (Cells.All(_ => _.IsMouseOver == false))
                previousMouseOverCell = null;

            if (StaticHelper.IsInDesignMode == false &&
                (Settings.GetInstance<AppHotkeys>().EditPopupGeneral[AppHotkeys.EditPopupGeneralEnum.PopupSelectCellByDrag].IsActive() || 
                Math.Max(Selection.Width, Selection.Height) > 0))
            {
                if (cell.IsMouseOver)
                {
                    if (DragEnd == null || DragEnd.X != cell.Column || DragEnd.Y != cell.Row)
                        DragEnd = new System.Windows.Point(cell.Column, cell.Row);
                }

                resizeSelectedCells(cell);
            }
        }

        public void CopyFrom(StatsTableViewModel vm)
        {
            Model.ForceUpdateCategories = true;
            Clear();
            vm.Cells.ForEach(cell => AddCell(cell));
            ColumnsCount = vm.ColumnsCount;
            RowsCount = vm.RowsCount;
            UpdateRowsColumnsFromCells();
        }

        public void Clear()
        {
            var existingCells = Model.Cells.ToArray();
            foreach (var cell in existingCells)
                Model.Cells.Remove(cell);

            Model.RowCount = Model.MinRowsCount;
            Model.ColumnCount = Model.MinColumnsCount;
            Model.ForceUpdateCategories = true;
        }


        public void MoveTo(Point point, bool useFloatGrid = false)
        {
            var snappedPoint = point.Snap(Settings.GetInstance<MiscSettings>().DesignerCellSize);

            var originalPosition = Position;
            if (useFloatGrid)
                originalPosition = originalPosition.Snap(Settings.GetInstance<MiscSettings>().DesignerCellSize);
            else
                originalPosition = originalPosition.Snap(1);

            var offset = snappedPoint - originalPosition;
            var vec = new Vector(offset.X, offset.Y);
            Cells.ForEach(_ => _.Position += vec);

            Position = snappedPoint;
        }

        public void AddCellsFromTable(StatsTableViewModel vm, double dragStartX, double dragStartY)
        {
            var minColumn = vm.MinColumn;
            var minRow = vm.MinRow;

            if (minColumn == int.MaxValue || minRow == int.MaxValue || vm.IsCopyPasteByClick)
            {
                minColumn = 0;
                minRow = 0;
            }

            double offsetX = dragStartX / Settings.GetInstance<MiscSettings>().DesignerCellSize - minColumn;
            double offsetY = dragStartY / Settings.GetInstance<MiscSettings>().DesignerCellSize - minRow;
            foreach (var cell in vm.Cells)
            {
                var offesetcell = CreateCellViewModel(cell.Cell);
                offesetcell.Position += new Vector(offsetX, offsetY);
                AddCell(offesetcell);
            }
        }



        protected override StatsTable OnUpdateModel(StatsTable model)
        {
            model = base.OnUpdateModel(model);

            if (model != null)
            {
                Model.UpdateRowsColumnsCountFromCells();
                ColumnsCount = Model.ColumnCount;
                RowsCount = Model.RowCount;
            }

            return model;
        }
        public override void UpdateFromModel()
        {
            base.UpdateFromModel();

            foreach (StatsTableCellViewModel cell in cells.Where(_ => this.Model.Cells.Any(_1 => _1.LinkGuid == _.LinkGuid) == false).ToList())
            {
                RemoveCell(cell);
            }

            this.Model.Cells.Where(_ => cells.Any(_1 => _1.LinkGuid == _.LinkGuid) == false).ForEach(_ => AddCell(_));

            ColumnsCount = Model.ColumnCount;
            RowsCount = Model.RowCount;
        }

        protected Point? getNearestFreeCellPoint(StatsTableCellViewModel findCell)
        {
            int foundRow = findCell.Row;
            int top = Math.Max(0, findCell.Row - 10);
            int bottom = Math.Min(RowsCount, findCell.Row + 10);
            bool found;
            List<StatsTableCellViewModel> rowGridElts;
            StatsTableCellViewModel foundGridElt = null;
            while (foundGridElt == null)
            {
                found = true;
                rowGridElts = cells.FindAll(findCell1 => findCell1.Row == top);
                foreach (StatsTableCellViewModel currGridElt in rowGridElts)
                {
                    if ((currGridElt != findCell) &&
                        (currGridElt.Intersects(findCell.Column, top, findCell.ColumnSpan, findCell.RowSpan) == true))
                    {
                        found = false;
                        break;
                    }
                }

                if (found == true && top >= 0)
                {
                    foundRow = top;
                    foundGridElt = findCell;
                    break;
                }

                if (top == 0 && bottom >= RowsCount)
                    foundRow = bottom + 1;

                top--;
                bottom++;

                if (top < 0 && bottom > RowsCount)
                    break;
            }

            if (foundRow == findCell.Row)
                return null;
            return new Point(findCell.Column, foundRow);
        }


        public void AddCell(StatsTableCell cell)
        {
            AddCell(CreateCellViewModel(cell));
        }
        public void AddCell(StatsTableCell cell, double x, double y)
        {
            var vm = CreateCellViewModel(cell);
            vm.Position = new Vector(x, y);
            AddCell(vm);
        }

#if false // left out: the model's cells are written by GetModel of StatsTableViewModel.Model.cs from the cells that InsertCell and RemoveCell of StatsTableViewModel.Cells.cs add and take out, which are built (README)
        protected override void OnAddCell(StatsTableCellViewModel cell, bool isModel)
        {
            this.Model.Cells.Add(cell.Model);

            UpdateRowsColumnsFromCells();
        }

        protected override void OnRemoveCell(StatsTableCellViewModel cell, bool isModel)
        {
            this.Model.Cells.Remove(cell.Model);

            UpdateRowsColumnsFromCells();
        }
#endif

        protected bool isCentralCell(StatsTableCellViewModel cell)
        {
            return cell.Column >= MinColumn &&
                   cell.Column + cell.ColumnSpan - 1 <= MaxColumn &&
                   cell.Row >= MinRow &&
                   cell.Row + cell.RowSpan - 1 <= MaxRow;
        }

        #region Drag&Drop
#if false // left out: the drop of a postflop diagram on the table is OnDragOver(PostflopDiagramDragInfo) and Receive of StatsTableViewModel.Layout.cs, which are built (README)
        public bool IsValidDropData(object data)
        {
            return data is PostflopDiagramDragInfo;
        }

        public void OnDataDrop(PostflopDiagramDragInfo dropInfo)
        {
            if (this.Model == null)
                return;

            Point offset = dropInfo.DragStartPoint.Snap(Settings.GetInstance<MiscSettings>().DesignerCellSize);

            var model = dropInfo.Model.DeepCopy();

            if (this.Model.GetCell(offset.X, offset.Y) == null)
            {
                var cell = new StatsTableCell(this.Model);
                cell.SetModel(model);
                this.AddCell(cell, offset.X, offset.Y);
            }
        }

        public void OnDragOver(IDropInfo info)
        {
            if (this.IsValidDropData(info.Data))
            {
                var point = info.DropPosition.To(typeof(Point)).Snap(Settings.GetInstance<MiscSettings>().DesignerCellSize);
#pragma warning disable CS0253 // Возможно, в правой части используется непреднамеренная ссылочная проверка; чтобы получить проверку значений, используйте метод "Equals"
                if (info.DragInfo is PostflopDiagramsDragInfo && previewMovePoint != point)
#pragma warning restore CS0253 // Возможно, в правой части используется непреднамеренная ссылочная проверка; чтобы получить проверку значений, используйте метод "Equals"
                {
                    int x = (int)info.DropPosition.X;
                    int y = (int)info.DropPosition.Y;
                    if (previewMovePoint != null)
                    {
                        var posintToRemove = new Point(previewMovePoint.Value.X - info.DragInfo.PreviewPosition.X, previewMovePoint.Value.Y - info.DragInfo.PreviewPosition.Y);
                        var preview = GetCellViewModel(posintToRemove.X, posintToRemove.Y, CountField.HandledHands);
                        if (preview != null)
                            RemoveCell(preview);
                    }

                    previewMovePoint = point;
                    var vm = new StatsTableCellViewModel((info.DragInfo as PostflopDiagramsDragInfo).Model.ToModel<StatsTableCell>());
                    vm.Opacity = .7;
                    vm.Position = new Vector(x - info.DragInfo.PreviewPosition.X, y - info.DragInfo.PreviewPosition.Y);
                    AddCell(vm);
                }
            }
        }
#endif

        protected override void ClearReferences()
        {
            isDisposing = true;
            Cells.ForEach(c => c.Dispose());
            isDisposing = false;

            base.ClearReferences();
        }
        #endregion //Drag&Drop

#if false // left out: the IsColumnIntersectsWith and IsRowIntersectsWith of StatsTableViewModel.Layout.cs are built (README)
        public bool IsColumnIntersectsWith(int column, System.Windows.Rect area)
        {
            System.Windows.Rect columnArea = new System.Windows.Rect(column * Settings.GetInstance<MiscSettings>().DesignerCellSize, -1, Settings.GetInstance<MiscSettings>().DesignerCellSize, double.MaxValue);
            return area.IntersectsWith(columnArea);
        }

        public bool IsRowIntersectsWith(int row, System.Windows.Rect area)
        {
            System.Windows.Rect rowArea = new System.Windows.Rect(-1, row * Settings.GetInstance<MiscSettings>().DesignerCellSize, double.MaxValue, Settings.GetInstance<MiscSettings>().DesignerCellSize);
            return area.IntersectsWith(rowArea);
        }
#endif

        public IEnumerable<StatsTableCellViewModel> GetCells(System.Windows.Rect area)
        {
            int minColumn = int.MaxValue;
            int maxColumn = int.MinValue;
            int minRow = int.MaxValue;
            int maxRow = int.MinValue;
            bool hasColumns = false;
            bool hasRows = false;
            for (var i = 0; i < ColumnsCount; i++)
            {
                if (IsColumnIntersectsWith(i, area))
                {
                    minColumn = Math.Min(minColumn, i);
                    maxColumn = Math.Max(maxColumn, i);
                    hasColumns = true;
                }
            }
            if (hasColumns)
            {
                for (var i = 0; i < RowsCount; i++)
                {
                    if (IsRowIntersectsWith(i, area))
                    {
                        minRow = Math.Min(minRow, i);
                        maxRow = Math.Max(maxRow, i);
                        hasRows = true;
                    }
                }
            }

            if (hasColumns == false || hasRows == false)
                yield break;

            foreach (var cell in GetCells(minColumn, minRow, maxColumn, maxRow))
                yield return cell;
        }

        public IEnumerable<StatsTableCellViewModel> GetCellsByRow(int row, StatsTableCellViewModel except)
        {
            if (row < 0 || row >= RowsCount)
                yield break;

            int minColumn, maxColumn;
            minColumn = int.MaxValue;
            maxColumn = int.MinValue;
            bool hasColumns = false;
            for (var i = 0; i < ColumnsCount; i++)
            {
                var cell = cells.Find(_ => _.Intersects(i, row, 1, 1));
                if (cell != null)
                {
                    //Если не приложеная ячейка, то пустые колонки в интервал(minColumn, maxColumn) добавлять не надо
                    if (except != null && cell.LinkGuid != except.LinkGuid)
                    {
                        if (hasColumns == false)
                            continue;
                        break;
                    }

                    minColumn = Math.Min(minColumn, i);
                    maxColumn = Math.Max(maxColumn, i);
                    hasColumns = true;
                }
            }

            if (hasColumns == false)
                yield break;

            var arr = cells.FindAll(_ => (_.Row == row && except == null) || (_.Row == row && except != null && _.Column >= minColumn && _.Column + _.ColumnSpan - 1 <= maxColumn)).ToArray();
            Array.Sort(arr);

            foreach (var cell in arr)
                yield return cell;
        }

        #region Math

#if false // left out: the overlap of cells is HasOverlayedCells of StatsTableViewModel.SelectedCells.cs, which is built (README)
        public bool HasBorderOverlapped
        {
            get
            {
                return overlappedCells.OfType<BorderCell>().Any();
            }
        }
#endif

        #endregion

        #region Alignment

        public void SetAlingment(ZenreVex.Common.AlignmentDialogChangedEventArgs e)
        {
            foreach (var cell in Cells)
                cell.SetAlignment(e.HorizontalAlignment, e.VerticalAlignment);
        }

        #endregion //Alignment

        #region Clone
        public ViewModelBase Clone()
        {
            var obj = new StatsTableViewModel(new StatsTable(), UndoRedoManager, Parent);
            obj.CopyFrom(this);
            return obj;
        }
        #endregion //Clone

        #region OnColumnsCountChanged / OnRowsCountChanged

#if false // left out: a change of the selection is SelectedCells_CollectionChanged of StatsTableViewModel.Layout.cs, a change of the columns or rows count SetColumnsCount and SetRowsCount of StatsTableViewModel.Cells.cs (their callers add and remove the cells), which are built (README)
        protected void OnSelectedCellsChanged()
        {
            updateHighlightedCells();
            updateSelectedCellsSizes();
            updateSelectedCellsRotation();
        }

        protected void updateSelectedCellsRotation()
        {
            if (Model.ForceUpdateCategories)
            {
                Model.ForceUpdateCategories = false;
                foreach (var cell in Cells.AsParallel())
                {
                    cell.Model.RaisePropertyChanged(SupportedColor.InRangeWeight.ToString());
                    cell.Model.RaisePropertyChanged(SupportedColor.DiffersFromStackSize.ToString());
                    cell.Categories.ForEach(_ => cell.Model.RaisePropertyChanged("Category_" + _.Id));
                    cell.CalcItems.ForEach(_ => cell.Model.RaisePropertyChanged(_.CalcItem));
                }
            }
        }

        protected void updateSelectedCellsSizes()
        {
            foreach (var cell in Cells.AsParallel())
            {
                var selectedCell = SelectedCells.Contains(cell);
                if (selectedCell == false)
                {
                    foreach (var item in cell.DisplayRows)
                        item.Width = item.MinItemWidth;
                    foreach (var item in cell.DisplayColumns)
                        item.Height = item.MinItemHeight;
                }
            }
        }

        protected override void OnColumnsCountChanged()
        {
            int column = 0;
            foreach (var cell in Cells)
                if (cell.Column > column)
                    column = cell.Column;
            for (var i = 0; i < Math.Min(ColumnsCount, column + 1); i++)
            {
                if (cells.Any(_ => (_.Column <= i && _.Column + _.ColumnSpan >= i)) == false)
                    RemoveCell(new StatsTableCellViewModel(this, Model.Cells.Find(_ => _.Column == i), UndoRedoManager));
            }

            base.OnColumnsCountChanged();
        }

        protected override void OnRowsCountChanged()
        {
            int top = 0;
            foreach (var cell in Cells)
                if (cell.Row > top)
                    top = cell.Row;

            for (var i = 0; i < Math.Min(RowsCount, top + 1); i++)
            {
                if (cells.Any(_ => (_.Row <= i && _.Row + _.RowSpan >= i)) == false)
                    RemoveCell(new StatsTableCellViewModel(this, Model.Cells.Find(_ => _.Row == i), UndoRedoManager));
            }

            base.OnRowsCountChanged();
        }
#endif

        #endregion //OnColumnsCountChanged / OnRowsCountChanged

#if false // left out: written for a DisplayOptions that holds the cell's layout (Columns, Rows, CornerRadius, Synchronized); this product's DisplayOptions holds the cell's display filters, and no file calls it (README)
        public void SynchronizeSizes()
        {
            var firstOptions = this.GetCells().ElementAtOrDefault(0)?.DisplayOptions.GetModel();

            //Синхронизация размеров ячеек
            if (firstOptions != null && firstOptions.Synchronized && this.GetCells().Any(_ => _.DisplayOptions.GetModel().EqualsByReflection(firstOptions) == false))
            {
                foreach (var cell in this.GetCells())
                {
                    cell.DisplayOptions.GetModel().Columns.SetProperties(firstOptions.Columns, _ => new { _.MinItemWidth, _.MaxItemWidth, _.FinalGridColumnsSpan });
                    cell.DisplayOptions.GetModel().Rows.SetProperties(firstOptions.Rows, _ => new { _.MinItemHeight, _.MaxItemHeight, _.FinalGridRowsSpan });
                    cell.DisplayOptions.GetModel().CornerRadius = firstOptions.CornerRadius;
                    cell.DisplayOptions.GetModel().Synchronized = firstOptions.Synchronized;
                }
            }
        }
#endif

        #region IMultipleFiltersContainer methods

        public IMultipleFiltersContainer DeepClone()
        {
            var obj = new StatsTableViewModel(new StatsTable(), UndoRedoManager, Parent);
            obj.CopyFrom(this);
            return obj;
        }

        #endregion

        public StatsTableCellViewModel GetMinimumCell(int startAtRow, int startAtColumn)
        {
            if (startAtRow < 0 || startAtRow >= RowsCount || startAtColumn < 0 || startAtColumn >= ColumnsCount)
                return null;

            Point point = new Point(startAtColumn, startAtRow);

            var sortedCells = cells.OrderBy(_ => Point.Subtract((Point)_.Position, point).Length);

            var cell = sortedCells.FirstOrDefault();
            if (cell == null)
                return null;

            return cell;
        }


        #region Drag

        public void SetDragStartPoint(double columnCoord, double rowCoord)
        {
            DragStart = new Point(columnCoord, rowCoord);
        }
        public void SetDragEndPoint(Point point)
        {
            DragEnd = new Point(snapCoord(point.X), snapCoord(point.Y));
        }

        protected void resizeSelectedCells(StatsTableCellViewModel cell)
        {
            int x = cell.Column;
            int y = cell.Row;

            if (Math.Min(x, DragStart.X) >= 0 && Math.Min(y, DragStart.Y) >= 0)
            {
                int roundedX = x;
                int roundedY = y;
                if (Math.Abs(DragStart.X - roundedX) != resizeColumns || Math.Abs(DragStart.Y - roundedY) != resizeRows)
                {
                    double roundDragStartX = snapCoord(DragStart.X);
                    double roundDragStartY = snapCoord(DragStart.Y);
                    Selection = new System.Windows.Rect(new Point(Math.Min(roundDragStartX, roundedX), Math.Min(roundDragStartY, roundedY)), new System.Windows.Size(Math.Abs(roundDragStartX - roundedX), Math.Abs(roundDragStartY - roundedY)));
                }
                else
                    Selection = new System.Windows.Rect(new Point(), new System.Windows.Size());
            }
        }

        private int snapCoord(double coordinate)
        {
            return (int)Math.Truncate(coordinate / Settings.GetInstance<MiscSettings>().DesignerCellSize);
        }

        #endregion //Drag

        #region Mouse selection / drag

        public void SelectCell(int column, int row)
        {
            if (CtrlPressed == false)
                UnselectAllCells();

            var cell = cells.Find(_ => _.Column == column && _.Row == row);
            if (cell != null)
            {
                cell.IsSelected = true;
            }
        }

        public void ScalerBeginResize()
        {
            CtrlPressed = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
        }

        public void ScalerEndResize()
        {
            if (Selection.Width > 0 || Selection.Height > 0)
            {
                var minColumn = (int)Selection.Location.X;
                var minRow = (int)Selection.Location.Y;
                var maxColumn = (int)(Selection.Location.X + Selection.Size.Width);
                var maxRow = (int)(Selection.Location.Y + Selection.Size.Height);

                if (CtrlPressed == false)
                    UnselectAllCells();

                for (int column = minColumn; column <= maxColumn; column++)
                {
                    for (int row = minRow; row <= maxRow; row++)
                    {
                        var cell = cells.Find(_ => _.Column == column && _.Row == row);
                        if (cell != null)
                            cell.IsSelected = true;
                    }
                }

                Selection = new System.Windows.Rect(new Point(), new System.Windows.Size());
            }
        }

        #endregion //Mouse selection / drag

    }
}
