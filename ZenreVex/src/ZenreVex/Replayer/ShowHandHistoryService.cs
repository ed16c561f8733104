/*
 * Opens a window showing the given hand-history text, placed at the mouse by WindowPositionHelper
 * and optionally kept on top of other windows.
 */
using Common;

namespace ZenreVex.Replayer
{
    public class ShowHandHistoryService : IShowHandHistoryService
    {
        public void ShowHandHistory(string hh, bool topMost = false)
        {
            WindowPositionHelper.SetOpenInCenterMouse(new HandHistoryWindow()
            {
                DataContext = new HandHistoryWindowViewModel(hh)
            }.TopMost(topMost)).Show();
        }
    }
}
