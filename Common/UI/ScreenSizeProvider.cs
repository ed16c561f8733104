using System.Windows;

namespace Common
{
    public static class ScreenSizeProvider
    {
        /// <summary>The size of the primary screen, in WPF units.</summary>
        public static Size GetScreenSize()
        {
            return new Size(SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight);
        }
    }
}
