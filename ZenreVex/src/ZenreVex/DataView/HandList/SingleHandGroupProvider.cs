/*
 * Returns the same stored FilterGroup for every hand, whichever hand is passed.
 */
using ZenreVex.Model;

namespace ZenreVex.DataView.HandList
{
    public class SingleHandGroupProvider : IHandGroupProvider
    {
        private readonly FilterGroup _group;

        public FilterGroup GetGroup(ParseAndProcess.Hand hand)
        {
            return _group;
        }
    }
}
