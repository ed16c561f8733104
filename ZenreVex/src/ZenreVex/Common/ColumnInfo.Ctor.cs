using System.Windows.Controls;

namespace ZenreVex.Common
{
    public partial class ColumnInfo
    {
        public ColumnInfo()
        {
        }

        /// <summary>
        /// The saved state of a column: its id (SavableDataGrid.ColumnInfoId), sorting, place and width
        /// </summary>
        public ColumnInfo(DataGridColumn column)
        {
            // Width is kept as value and unit type so Apply can rebuild the same DataGridLength,
            // e.g. 2 with Star for "2*".
            ColumnId = SavableDataGrid.GetColumnInfoId(column);
            SortDirection = column.SortDirection;
            DisplayIndex = column.DisplayIndex;
            WidthValue = column.Width.Value;
            WidthType = column.Width.UnitType;
        }
    }
}
