using System;
using System.Windows;
using System.Windows.Interop;

namespace Common
{
    public static class DpiExtensions
    {
        /// <summary>The length in WPF units (1/96 inch) as device pixels of the main window's screen, for the Win32
        /// calls that place windows.</summary>
        public static int FromDpiPixelsToPixels(this int value)
        {
            var target = Application.Current?.MainWindow == null ? null
                : PresentationSource.FromVisual(Application.Current.MainWindow)?.CompositionTarget as HwndTarget;
            var scale = target?.TransformToDevice.M11 ?? 1.0;
            return (int)Math.Round(value * scale);
        }
    }
}
