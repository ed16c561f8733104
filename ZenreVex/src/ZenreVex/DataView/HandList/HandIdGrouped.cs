/*
 * Holds a hand's integer id with a FilterGroup, without the hand itself.
 */
using ZenreVex.Model;

namespace ZenreVex.DataView.HandList
{
    public partial class HandIdGrouped
    {
        public int HandId;
        public FilterGroup Group;
    }
}
