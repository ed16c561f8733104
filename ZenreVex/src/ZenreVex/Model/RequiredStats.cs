/*
 * Numbered explicitly from 1, so default(RequiredStats) = 0 names no member.
 */
namespace ZenreVex.Model
{
    public enum RequiredStats
    {
        FoldToStealBBvsBTN      = 1,
        FoldToStealSBvsBTN      = 2,
        CallToStealBBvsBTN      = 3,
        CallToStealSBvsBTN      = 4,
        RaiseToStealBBvsBTN     = 5,
        RaiseToStealSBvsBTN     = 6,
    }
}
