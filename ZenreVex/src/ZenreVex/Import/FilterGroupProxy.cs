/*
 * Pairs a filter group with its short id and check reference.
 */
using ZenreVex.Model;
using Common;

namespace ZenreVex.Import
{
    public class FilterGroupProxy
    {
        public FilterGroup FilterGroup;
        public ushort ShortId;
        public ObjectReference<FilterCheckProxy> FilterCheckProxy;
    }
}
