using ZenreVex.Model;

namespace ZenreVex.DataView.HandList
{
    /// <summary>The filter group a hand list shows a hand under (null for none).</summary>
    public interface IHandGroupProvider
    {
        /// <summary>
        /// Null means the hand is listed without a group.
        /// </summary>
        FilterGroup GetGroup(ParseAndProcess.Hand hand);
    }
}
