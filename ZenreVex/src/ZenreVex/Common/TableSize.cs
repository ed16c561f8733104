/*
 * Describes a grid by its row and column counts, stored with protobuf-net, and passes it to event
 * handlers through TableSizeEventArgs.
 */
using System;
using System.Runtime.CompilerServices;
using ProtoBuf;

namespace ZenreVex.Common
{
    [ProtoContract]
    [Serializable]
    public partial class TableSize : IEquatable<TableSize>
    {
        private int _rows;
        private int _columns;

        [ProtoMember(1)]
        public int Rows
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _rows;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _rows = value;
        }

        [ProtoMember(2)]
        public int Columns
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _columns;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _columns = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(TableSize other)
        {
            // Two sizes are equal when both counts match, so 3 rows by 4 columns equals another 3
            // by 4 but not 4 by 3.
            return other.Rows == Rows && other.Columns == Columns;
        }
    }

    public class TableSizeEventArgs : EventArgs
    {
        /// <summary>
        /// Passes the size to handlers as a public field.
        /// </summary>
        public TableSize TableSize;
    }
}
