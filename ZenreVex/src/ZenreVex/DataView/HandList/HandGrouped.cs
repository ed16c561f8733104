/*
 * Holds a hand together with the FilterGroup it is paired with.
 */
using ZenreVex.ParseAndProcess;
using ZenreVex.Model;

namespace ZenreVex.DataView.HandList
{
    public partial class HandGrouped
    {
        public Hand Hand;
        public FilterGroup Group;
    }
}
