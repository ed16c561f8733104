/*
 * A text cell content type that adds only an IsDefault override, which returns false for every
 * instance.
 */
using ProtoBuf;

using Common;

using System.Runtime.CompilerServices;

namespace ZenreVex.Model
{
    [ProtoContract]
    public class CashWinRateCellContent : TextCellContent
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool IsDefault()
        {
            return false;
        }
    }
}
