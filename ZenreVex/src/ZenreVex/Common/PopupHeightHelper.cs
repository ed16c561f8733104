/*
 * Caps popup height at 75% of working areas taller than 1080, so 1440 gives 1080.
 */
namespace ZenreVex.Common
{
    public class PopupHeightHelper
    {
        public static double GetPopupMaxHeight(double workingAreaHeight)
        {
            if(workingAreaHeight > 1080)
            {
                return workingAreaHeight * 0.75;
            }

            return workingAreaHeight;
        }
    }
}
