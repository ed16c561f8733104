/*
 * Treats only the LeftTop popup tab placement as vertical; every other placement returns false.
 */
using System.Runtime.CompilerServices;

namespace ZenreVex.Model
{
  public static class PopupTabsPlacementExtensions
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool IsVertical(this PopupTabsPlacement placement) {
      return placement == PopupTabsPlacement.LeftTop;
    }
  }
}
