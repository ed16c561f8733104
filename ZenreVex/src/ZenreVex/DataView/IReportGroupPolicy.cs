using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>How a report puts a hand into a row: the row's key for the hand (a game type, a room, a stack range...).</summary>
    public interface IReportGroupPolicy
    {
        /// <summary>
        /// Hands that get equal keys share a row.
        /// </summary>
        object GetGroup(ReportHandData reportHandData);
    }
}
