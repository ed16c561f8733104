/*
 * Group provider that returns no group, null, for every hand.
 */
using ZenreVex.Model;

namespace ZenreVex.DataView.HandList
{
    public class NullHandGroupProvider : IHandGroupProvider
    {
        public FilterGroup GetGroup(ParseAndProcess.Hand hand)
        {
            return null;
        }
    }
}
