/*
 * Attached properties and Window extension methods that decide whether a window may be closed
 * automatically. IsPinable marks a window as able to be pinned, and IsPinned records that it has
 * been pinned. Mouse-button handlers, the move handler and PinIfPinable set IsPinned only while
 * IsPinable is true. CloseIfNotPinned then closes the window unless it is pinned, so a window the
 * user clicked or moved stays open. The fluent methods return the window so setup calls can be
 * chained.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Common;
using Gurock.SmartInspect;

namespace ZenreVex.Common
{
#pragma warning disable SA1204
    public static class PinableWindowHelper
    {
        /// <summary>
        /// Both default to false, so a window closes under CloseIfNotPinned until something pins
        /// it.
        /// </summary>
        public static readonly DependencyProperty IsPinableProperty =
            DependencyProperty.RegisterAttached("IsPinable", typeof(bool), typeof(PinableWindowHelper), new PropertyMetadata(false));
        public static readonly DependencyProperty IsPinnedProperty =
            DependencyProperty.RegisterAttached("IsPinned", typeof(bool), typeof(PinableWindowHelper), new PropertyMetadata(false));

        /// <summary>
        /// Changing this attaches or detaches the shared button handler; the target must be a
        /// Window, since the change callback casts to it.
        /// </summary>
        public static readonly DependencyProperty PinOnRightClickProperty =
            DependencyProperty.RegisterAttached("PinOnRightClick", typeof(bool), typeof(PinableWindowHelper), new PropertyMetadata(false, OnPinOnRightClickChanged));

        public static readonly DependencyProperty PinOnLeftClickProperty =
            DependencyProperty.RegisterAttached("PinOnLeftClick", typeof(bool), typeof(PinableWindowHelper), new PropertyMetadata(false, OnPinOnLeftClickChanged));

        /// <summary>
        /// IsPinableプロパティ得る
        /// </summary>
        public static bool GetIsPinable(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsPinableProperty);
        }

        /// <summary>
        /// IsPinableプロパティ設定
        /// </summary>
        public static void SetIsPinable(DependencyObject obj, bool value)
        {
            obj.SetValue(IsPinableProperty, value);
        }

        /// <summary>
        /// IsPinnedプロパティ得る
        /// </summary>
        public static bool GetIsPinned(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsPinnedProperty);
        }

        /// <summary>
        /// IsPinnedプロパティ設定
        /// </summary>
        public static void SetIsPinned(DependencyObject obj, bool value)
        {
            obj.SetValue(IsPinnedProperty, value);
        }

        public static bool GetPinOnRightClick(DependencyObject obj)
        {
            return (bool) obj.GetValue(PinOnRightClickProperty);
        }

        public static void SetPinOnRightClick(DependencyObject obj, bool value)
        {
            obj.SetValue(PinOnRightClickProperty, value);
        }

        private static void OnPinOnRightClickChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Window window = (Window)obj;

            if ((bool)e.NewValue == true)
            {
                window.PreviewMouseRightButtonDown += new MouseButtonEventHandler(OnPreviewMouseButtonDown);
            }
            else
            {
                // Removal works with a fresh delegate because delegates to the same static method
                // compare equal.
                window.PreviewMouseRightButtonDown -= new MouseButtonEventHandler(OnPreviewMouseButtonDown);
            }
        }

        public static bool GetPinOnLeftClick(DependencyObject obj)
        {
            return (bool) obj.GetValue(PinOnLeftClickProperty);
        }

        public static void SetPinOnLeftClick(DependencyObject obj, bool value)
        {
            // A null target is ignored here rather than throwing.
            obj?.SetValue(PinOnLeftClickProperty, value);
        }

        private static void OnPinOnLeftClickChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Window window = (Window)obj;

            if ((bool)e.NewValue == true)
                window.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(OnPreviewMouseButtonDown);
            else
                window.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(OnPreviewMouseButtonDown);
        }

        /// <summary>
        /// Shared by both buttons; pinning happens in the preview phase, and the event is not
        /// marked handled, so the click still reaches the window's controls.
        /// </summary>
        private static void OnPreviewMouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (GetIsPinable((Window)sender) == true)
                SetIsPinned((Window)sender, true);
        }

        /// <summary>
        /// Same rule as the button handler, reached through MovingHelper's moved event once
        /// ToPinOnMoved registers it.
        /// </summary>
        private static void OnMoved(object sender, MovingHelper.MovedEventArgs e)
        {
            if (PinableWindowHelper.GetIsPinable((Window)sender) == true)
                PinableWindowHelper.SetIsPinned((Window)sender, true);
        }

        /// <summary>
        /// Returns the window whether or not it was closed, and null only when the check or Close
        /// throws, after logging the exception to the main log session.
        /// </summary>
        public static Window CloseIfNotPinned(this Window wnd)
        {
            try
            {
                if (GetIsPinned(wnd) == false)
                    wnd.Close();
                return wnd;
            }
            catch (Exception e)
            {
                LogSessions.Main.LogException($"in {nameof(PinableWindowHelper)}.{nameof(CloseIfNotPinned)}", e);
                return null;
            }
        }

        /// <summary>
        /// Windows not marked pinable are returned unchanged.
        /// </summary>
        public static Window PinIfPinable(this Window wnd)
        {
            if (GetIsPinable(wnd))
                SetIsPinned(wnd, true);
            return wnd;
        }

        /// <summary>
        /// Also marks the window pinable, since a click pins nothing while IsPinable is false.
        /// </summary>
        public static T ToPinOnRightClick<T>(this T wnd) where T : Window
        {
            SetIsPinable(wnd, true);
            SetPinOnRightClick(wnd, true);
            return wnd;
        }

        public static T SetPinOnLeftClick<T>(this T wnd) where T : Window
        {
            if (wnd != null)
            {
                SetIsPinable(wnd, true);
                SetPinOnLeftClick(wnd, true);
            }
            return wnd;
        }

        /// <summary>
        /// With value false both click handlers are detached, but IsPinable and IsPinned are left
        /// as they are.
        /// </summary>
        public static T ToPinOnMouseClick<T>(this T wnd, bool value = true) where T : Window
        {
            SetPinOnLeftClick(wnd, value);
            SetPinOnRightClick(wnd, value);
            return wnd;
        }

        /// <summary>
        /// After this, clicks and moves no longer pin the window, but an IsPinned already set stays
        /// true.
        /// </summary>
        public static T SetIsNotPinable<T>(this T wnd) where T : Window
        {
            SetIsPinable(wnd, false);
            return wnd;
        }

        /// <summary>
        /// Unlike the click setters this does not set IsPinable, so a move pins only a window
        /// already marked pinable.
        /// </summary>
        public static T ToPinOnMoved<T>(this T wnd, bool value = true) where T : Window
        {
            if (value)
                MovingHelper.AddMovedHandler(wnd, OnMoved);
            else
                MovingHelper.RemoveMovedHandler(wnd, OnMoved);
            return wnd;
        }

        /// <summary>
        /// For a window typed as a Window subclass, C# overload resolution picks this generic as
        /// the exact match, while a plain Window uses the non-generic overload; behavior is the
        /// same, but the log entry also names T.
        /// </summary>
        public static T CloseIfNotPinned<T>(this T wnd) where T : Window
        {
            try
            {
                if (GetIsPinned(wnd) == false)
                    wnd.Close();
                return wnd;
            }
            catch (Exception e)
            {
                LogSessions.Main.LogException($"in {nameof(PinableWindowHelper)}.{nameof(CloseIfNotPinned)}<{typeof(T)}>()", e);
                return null;
            }
        }
    }
#pragma warning restore SA1204
}
