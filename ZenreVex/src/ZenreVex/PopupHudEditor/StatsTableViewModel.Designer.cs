using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatsTableViewModel
    {
        /// <summary>The cell the mouse was last over; its IsMouseOver is cleared when the mouse comes over another.</summary>
        private StatsTableCellViewModel previousMouseOverCell;

        /// <summary>Where the preview of the diagram being dragged over the table stands (null while there is none).</summary>
        private Point? previewMovePoint;

        /// <summary>Set while ClearReferences disposes the cells.</summary>
        private bool isDisposing;

        /// <summary>Ctrl was held when the selection by drag began: the cells are added to the selection instead of replacing it.</summary>
        private bool CtrlPressed;

        private Point m_dragStart;
        /// <summary>The grid point (column, row) where the selection by drag began.</summary>
        public Point DragStart
        {
            get { return m_dragStart; }
            set
            {
                m_dragStart = value;
                RaisePropertyChanged("DragStart");
            }
        }

        private Point m_dragEnd;
        /// <summary>The grid point (column, row) the selection by drag has reached.</summary>
        public Point DragEnd
        {
            get { return m_dragEnd; }
            set
            {
                m_dragEnd = value;
                RaisePropertyChanged("DragEnd");
            }
        }

        private Point m_position;
        /// <summary>Where the table stands in the designer, in pixels (a node of the designer's grid).</summary>
        public Point Position
        {
            get { return m_position; }
            set
            {
                m_position = value;
                RaisePropertyChanged("Position");
            }
        }

        private Rect m_selection;
        /// <summary>The grid area (columns, rows) being selected by drag; no size while there is none.</summary>
        public Rect Selection
        {
            get { return m_selection; }
            set
            {
                m_selection = value;
                RaisePropertyChanged("Selection");
            }
        }

        /// <summary>The columns and rows a drag spans before it selects (none: any move of the mouse over another cell selects).</summary>
        private readonly int resizeColumns = 0;
        private readonly int resizeRows = 0;

        /// <summary>The table was copied by a click, not dragged: its cells are pasted from the point given, not from their own column and row.</summary>
        public bool IsCopyPasteByClick { get; set; }

        /// <summary>The table's cells, as a list of their own.</summary>
        public List<StatsTableCellViewModel> GetCells()
        {
            return Cells.ToList();
        }

        private List<StatsTableCellViewModel> cells => Cells.ToList();

        /// <summary>Grows the columns and rows count to hold every cell.</summary>
        private void UpdateRowsColumnsFromCells()
        {
            if (Cells.Count == 0)
                return;
            ColumnsCount = Math.Max(ColumnsCount, MaxColumn + 1);
            RowsCount = Math.Max(RowsCount, MaxRow + 1);
        }
    }
}
