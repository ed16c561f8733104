/*
 * Protobuf-serializable cell content with no data; its interfaces mark it shown after a fold and
 * when statistics are prohibited.
 */
using ZenreVex.Common;
using ProtoBuf;
using System.Runtime.CompilerServices;
using System.Windows;
using ZenreVex.Model.Interfaces;

namespace ZenreVex.Model
{
    [ProtoContract]
    public class NotesIconCellContent : ProtoObject, IShouldBeShownAfterFold, IShoudBeShownIfStatisticsProhibited
    {
    }
}
