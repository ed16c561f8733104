/*
 * The single cell-build marker has value 0, which is also the default.
 */
namespace ZenreVex.Packages
{
    public enum CellBuildMarkers
    {
        AvoidSplitByPositions,
    }
}
