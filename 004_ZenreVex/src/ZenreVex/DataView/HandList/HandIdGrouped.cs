using ZenreVex.Model;

namespace ZenreVex.DataView.HandList
{
    public class HandIdGrouped
    {
        public int HandId;
        public FilterGroup Group;
    }
}
