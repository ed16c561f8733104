using System.Windows;

namespace ZenreVex.Common
{
    /// <summary>
    /// Element that draws its items itself (no child elements) and tells which item is at a point
    /// </summary>
    public interface IDrawnElementsHitTester
    {
        /// <returns>the drawn item at the point, or null</returns>
        object GetHitedDrawnElement(Point point);
    }
}
