/*
 * Carries a dragged postflop diagram as a protobuf-serializable payload. The payload holds the
 * diagram, its span in table columns and rows, and the cell it would be dropped into. Each
 * drag-over call moves that target cell to the stats table cell under the pointer.
 */
namespace ZenreVex.PopupHudEditor
{
    using global::Common;
    using ZenreVex.Common;
    using ZenreVex.Model;
    using ProtoBuf;
    using System;
    using System.Runtime.CompilerServices;
    using System.Windows;

    [ProtoContract]
    [Serializable]
    public class PostflopDiagramDragInfo : IDependsOnDropTarget
    {
        [ProtoMember(1)]
        public PostflopDiagramCellContent Diagram;
        [ProtoMember(2)]
        public int Columns;
        [ProtoMember(3)]
        public int Rows;
        [ProtoMember(4)]
        public int DropColumn;
        [ProtoMember(5)]
        public int DropRow;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return $"Into [{this.DropColumn},{this.DropRow}] Width={Columns} Height={Rows}";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnDragOver(FrameworkElement dropTarget)
        {
            StatsTableCellViewModel dropCell;

            // The target itself may carry the cell view model, or one of its ancestors may carry
            // it. If neither does, the method returns early and the last recorded drop position
            // stays as it was.
            var cellContentParent = dropTarget.DataContext is StatsTableCellViewModel ? dropTarget : dropTarget.FindParentWithDataContext<StatsTableCellViewModel>();
            if(cellContentParent == null)
                return;
            dropCell = cellContentParent.DataContext.Cast<StatsTableCellViewModel>();

            this.DropRow = dropCell.Row;
            this.DropColumn = dropCell.Column;
        }
    }
}
