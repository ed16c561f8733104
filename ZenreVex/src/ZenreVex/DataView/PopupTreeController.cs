/*
 * Makes an element open popup windows on mouse hover. Each constructor stores the window factory
 * on the element through PopupTreeHelper, turns on hover tracking with an optional delay, and
 * sends hover and mouse-leave events to PopupTreeHelper's static handlers. The two constructors
 * differ only in taking a UIElement or a FrameworkContentElement.
 */
using System;
using System.Windows;

namespace ZenreVex.DataView
{
    public class PopupTreeController
    {
        private readonly Func<Window> _getPopupWindowFunc;


        public PopupTreeController(UIElement el, Func<Window> getPopupWindowFunc, int mouseHoverDelayMs = 0)
        {
            PopupTreeHelper.SetCreatePopupFunc(el, getPopupWindowFunc);
            Common.MouseHovering.SetEnable(el, true);
            Common.MouseHovering.AddMouseHoverHandler(el, PopupTreeHelper.OnMouseHovered);

            // A delay of 0 leaves the element's existing MouseHovering delay untouched.
            if (mouseHoverDelayMs != 0)
                Common.MouseHovering.SetDelayMs(el, mouseHoverDelayMs);

            el.MouseLeave += PopupTreeHelper.OnMousLeaveRootElement;
        }

        public PopupTreeController(FrameworkContentElement el, Func<Window> getPopupWindowFunc, int mouseHoverDelayMs = 0)
        {
            PopupTreeHelper.SetCreatePopupFunc(el, getPopupWindowFunc);
            Common.MouseHovering.SetEnable(el, true);
            Common.MouseHovering.AddMouseHoverHandler(el, PopupTreeHelper.OnMouseHovered);

            if (mouseHoverDelayMs != 0)
                Common.MouseHovering.SetDelayMs(el, mouseHoverDelayMs);

            el.MouseLeave += PopupTreeHelper.OnMousLeaveRootElement;
        }
    }
}
