using ProtoBuf;

namespace ZenreVex.DataView
{
    /// <summary>An entry of a street in the hand plot: one action, or a run of folds shown as one.</summary>
    [ProtoContract]
    [ProtoInclude(100, typeof(SingleActionHandPlotInfo))]
    [ProtoInclude(101, typeof(MultipleFoldsActionHandPlotInfo))]
    public interface IActionHandPlotInfo
    {
    }
}
