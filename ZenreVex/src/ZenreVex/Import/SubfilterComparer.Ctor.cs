/*
 * Stores the subfilters cache it is given and computes nothing itself.
 */
namespace ZenreVex.Import
{
    public partial class SubfilterComparer
    {
        public SubfilterComparer(SubfiltersCache subfiltersCache)
        {
            _subfiltersCache = subfiltersCache;
        }
    }
}
