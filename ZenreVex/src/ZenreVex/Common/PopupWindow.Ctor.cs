using Common;

namespace ZenreVex.Common
{
    public partial class PopupWindow
    {
        /// <summary>
        /// Opens right at the mouse, with no shift.
        /// </summary>
        public PopupWindow() : this(0, 0)
        {
        }

        /// <summary>
        /// Popup that opens at the mouse, shifted by dx, dy, and kept inside the monitor
        /// </summary>
        public PopupWindow(double dx, double dy)
        {
            this.SetToOpenNearMouseToFitMonitor(dx, dy);
        }
    }
}
