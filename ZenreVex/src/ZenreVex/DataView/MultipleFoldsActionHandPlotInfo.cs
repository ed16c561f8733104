/*
 * Carries a fold count as one kind of action plot info, serialized by protobuf-net as field 1.
 */
using ProtoBuf;


namespace ZenreVex.DataView
{
    [ProtoContract]
    public class MultipleFoldsActionHandPlotInfo : IActionHandPlotInfo
    {
        [ProtoMember(1)]
        public int FoldsCount;
    }
}
