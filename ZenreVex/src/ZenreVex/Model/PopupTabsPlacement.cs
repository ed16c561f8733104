/*
 * Placement choices for popup tabs, from TopLeft = 0 to BottomLeft = 2.
 */
namespace ZenreVex.Model
{
    public enum PopupTabsPlacement
    {
        TopLeft,
        LeftTop,
        BottomLeft,
    }
}
