/*
 * Restores and records a window's placement when Enable is set on a Window. On SourceInitialized,
 * once the native handle exists, it applies the placement stored under the window's type name. On
 * Closing, it reads the current placement from the handle, stores it under the same key and saves
 * the configuration.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using ClientServerCommon;
using System.Runtime.CompilerServices;

namespace ZenreVex.Common
{
    public class WindowPositionSaver
    {
        public static readonly DependencyProperty EnableProperty =
            DependencyProperty.RegisterAttached("Enable", typeof(bool), typeof(WindowPositionSaver),
                new PropertyMetadata(false, EnableChanged));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetEnable(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetEnable(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableProperty, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void EnableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Enable must be set before SourceInitialized fires, or the restore step is missed. On
            // a target that is not a Window, the as-cast yields null and these lines throw.
            if ((bool)e.NewValue)
            {
                (d as Window).SourceInitialized += Window_SourceInitialized;
                (d as Window).Closing += Window_Closing;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Window_Closing(object sender, EventArgs e)
        {
            var window = sender as Window;

            // The key is the full type name, so every window of one class shares a single stored
            // placement.
            ConfigWindowsPositions.I.SetPlacement(window.GetType().ToString(),
                WindowPlacement.GetPlacement(new WindowInteropHelper(window).Handle));

            ConfigWindowsPositions.I.Save();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Window_SourceInitialized(object sender, EventArgs e)
        {
            Window window = sender as Window;

            WindowPlacement.SetPlacement(new WindowInteropHelper(window).Handle,
                ConfigWindowsPositions.I.GetPlacement(window.GetType().ToString()));
        }
    }
}
