/*
 * Holds one grid column's saved width, sort direction and display position as a
 * protobuf-serializable record, and writes those values back onto a matching DataGridColumn,
 * honouring each column's user-resize, user-sort and user-reorder flags.
 */
using ProtoBuf;
using System.ComponentModel;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    using ProtoBuf;
    using System.ComponentModel;
    using System.Windows.Controls;

    [ProtoContract]
    public partial class ColumnInfo
    {
        [ProtoMember(1)]
        public string ColumnId;
        [ProtoMember(2)]
        public ListSortDirection? SortDirection;
        [ProtoMember(3)]
        public int DisplayIndex;
        [ProtoMember(4)]
        public double WidthValue;
        [ProtoMember(5)]
        public DataGridLengthUnitType WidthType;

        public void Apply(DataGridColumn column, int gridColumnCount, SortDescriptionCollection sortDescriptions)
        {
            if (column.CanUserResize)
            {
                column.Width = new DataGridLength(WidthValue, WidthType);
            }

            if (column.CanUserSort)
            {
                column.SortDirection = this.SortDirection;
                if (this.SortDirection.HasValue)
                {
                    // Appends rather than replaces, so the caller must clear the collection before
                    // applying a set of columns.
                    sortDescriptions.Add(new SortDescription(column.SortMemberPath, this.SortDirection.Value));
                }
            }

            if (column.CanUserReorder && column.DisplayIndex != DisplayIndex)
            {
                // Clamps the saved position to the last valid index; for example, DisplayIndex 7
                // with 5 columns becomes 4, and a column count of 0 gives 0.
                var maxColumnIndex = gridColumnCount == 0 ? 0 : gridColumnCount - 1;
                column.DisplayIndex = DisplayIndex <= maxColumnIndex ? DisplayIndex : maxColumnIndex;
            }
        }
    }
}
