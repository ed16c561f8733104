/*
 * Protobuf-serialized nickname cell content with an optional MaxLength as field 1, marked by its
 * interface to stay shown when statistics are prohibited.
 */
using ZenreVex.Common;
using ProtoBuf;
using System.Runtime.CompilerServices;
using System.Windows;
using ZenreVex;
using ZenreVex.Model.Interfaces;

namespace ZenreVex.Model
{
    [ProtoContract]
    public class NicknameCellContent : TextCellContent, IShoudBeShownIfStatisticsProhibited
    {
        [ProtoMember(1)]
        public int? MaxLength
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// Always returns false, so this content never counts as default, whatever MaxLength or the
        /// inherited text settings hold.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool IsDefault()
        {
            return false;
        }
    }
}
