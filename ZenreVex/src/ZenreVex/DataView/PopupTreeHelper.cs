/*
 * Attached properties chain each hover element, the popup window it opens and that element's own
 * window, and a Guid stamped on every member marks which popups form one tree. OnMouseHovered
 * builds a popup through the element's factory, links it into the chain and shows it. The two
 * mouse-leave handlers check what lies under the mouse and close either only the chain below a
 * window or every unpinned window of the tree. The root handler hands its closing to
 * ActionDelayHelper with a check and a delay.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.Controls.AttachedEvents;
using System;
using System.Windows;
using System.Windows.Input;

namespace ZenreVex.DataView
{
	public class PopupTreeHelper
	{
		/// <summary>
		/// Shared by a root element and every popup of its tree; Guid.Empty, the default, means the
		/// object belongs to no tree.
		/// </summary>
		public static readonly DependencyProperty GuidProperty;
		/// <summary>
		/// Set on a popup and pointing back to the element whose hover opened it.
		/// </summary>
		public static readonly DependencyProperty ParentElementProperty;
		/// <summary>
		/// The popup opened from an element or window; reading it again on that popup walks down
		/// the chain.
		/// </summary>
		public static readonly DependencyProperty ChildPopupWindowProperty;
		public static readonly DependencyProperty CreatePopupFuncProperty;
		public static readonly DependencyProperty ParentDrawnElementProperty;
		public static readonly DependencyProperty MouseLocationWhenOpenedProperty;

		/// <summary>
		/// Default for GetDelayMs, so the delayed closes in OnMousLeaveRootElement wait this many
		/// milliseconds.
		/// </summary>
		public const int BaseClosingPopupsDelaysMs = 300;

		static PopupTreeHelper()
		{
			GuidProperty = DependencyProperty.RegisterAttached("Guid", typeof(Guid), typeof(PopupTreeHelper), new FrameworkPropertyMetadata(Guid.Empty));

			ParentElementProperty = DependencyProperty.RegisterAttached("ParentElement", typeof(DependencyObject), typeof(PopupTreeHelper), new PropertyMetadata(null));

			ChildPopupWindowProperty = DependencyProperty.RegisterAttached("ChildPopupWindow", typeof(Window), typeof(PopupTreeHelper), new PropertyMetadata(null));

			CreatePopupFuncProperty = DependencyProperty.RegisterAttached("CreatePopupFunc", typeof(Func<Window>), typeof(PopupTreeHelper), new PropertyMetadata(null));

			ParentDrawnElementProperty = DependencyProperty.RegisterAttached("ParentDrawnElement", typeof(object), typeof(PopupTreeHelper), new PropertyMetadata(null));

			MouseLocationWhenOpenedProperty = DependencyProperty.RegisterAttached("MouseLocationWhenOpened", typeof(Point), typeof(PopupTreeHelper), new PropertyMetadata(new Point()));
		}

		#region get
		public static Point GetMouseLocationWhenOpened(DependencyObject obj)
		{
			return (Point)obj.GetValue(MouseLocationWhenOpenedProperty);
		}

		public static void SetMouseLocationWhenOpened(DependencyObject obj, Point value)
		{
			obj.SetValue(MouseLocationWhenOpenedProperty, value);
		}

		public static object GetParentDrawnElement(DependencyObject obj)
		{
			return obj.GetValue(ParentDrawnElementProperty);
		}

		public static void SetParentDrawnElement(DependencyObject obj, object value)
		{
			obj.SetValue(ParentDrawnElementProperty, value);
		}

		public static Func<Window> GetCreatePopupFunc(DependencyObject obj)
		{
			return (Func<Window>)obj.GetValue(CreatePopupFuncProperty);
		}

		public static void SetCreatePopupFunc(DependencyObject obj, Func<Window> value)
		{
			obj.SetValue(CreatePopupFuncProperty, value);
		}

		public static Guid GetGuid(DependencyObject obj)
		{
			return (Guid)obj.GetValue(GuidProperty);
		}

		public static void SetGuid(DependencyObject obj, Guid value)
		{
			obj.SetValue(GuidProperty, value);
		}

		public static DependencyObject GetParentElement(DependencyObject obj)
		{
			return (DependencyObject)obj.GetValue(ParentElementProperty);
		}

		public static void SetParentElement(DependencyObject obj, DependencyObject value)
		{
			obj.SetValue(ParentElementProperty, value);
		}

		public static Window GetChildPopupWindow(DependencyObject obj)
		{
			return (Window)obj.GetValue(ChildPopupWindowProperty);
		}

		public static void SetChildPopupWindow(DependencyObject obj, Window value)
		{
			obj.SetValue(ChildPopupWindowProperty, value);
		}

		#endregion

		public static void OnMouseHovered(object sender, RoutedEventArgs e)
		{
			try
			{
				UIElement rootElement = (UIElement)sender;
				// A hover while this element's popup is still showing does not open a second one.
				if (GetChildPopupWindow(rootElement)?.IsVisible == true)
					return;

				// A factory that returns null cancels the popup. An unset factory makes Invoke
				// throw, and the catch below only logs it.
				Window popupWindow = GetCreatePopupFunc(rootElement).Invoke();
				if (popupWindow == null)
					return;

				// Picks the tree Guid before linking, so the new popup either joins its parent
				// window's tree or starts a new one.
				SetGuid(rootElement, popupWindow);
				SetParentElement(popupWindow, rootElement);
				SetChildPopupWindow(rootElement, popupWindow);
				SetMouseLocationWhenOpened(popupWindow, MouseHelper.GetMousePositionOnScreen());

				// The hosting window also points to the new popup, so CloseAllChildPopups on that
				// window reaches it.
				Window parentWindow = rootElement.FindParentWindow();
				if (parentWindow != null)
					SetChildPopupWindow(parentWindow, popupWindow);

				MouseLeaveDelayed.AddMouseLeaveDelayedHandler(popupWindow, OnMouseLeavePopup);

				popupWindow.Show();
			}
			catch (Exception ex)
			{
				LogSessions.Main.LogExceptionUnique("in PopupTreeHelper.OnMouseHovered", ex);
			}
		}

		public static void OnMouseLeavePopup(object sender, RoutedEventArgs e)
		{
			UIElement elementUnderMouse = HitTestHelper.GetElementUnderMouse();
			Window popupWindow = (Window)sender;
			Guid guidSender = GetGuid(popupWindow);

			if (elementUnderMouse != null)
			{
				// The mouse went back onto the element that opened this popup, so nothing closes.
				if (Equals(GetChildPopupWindow(elementUnderMouse), popupWindow))
					return;

				Window parentWindow = elementUnderMouse.FindParentWindow();
				if (parentWindow != null)
				{
					Guid parentWindowGuid = GetGuid(parentWindow);
					// The mouse is in a window of the same tree, so only the popups chained below
					// that window close and the window itself stays.
					if (parentWindowGuid.Equals(guidSender))
					{
						CloseAllChildPopups(parentWindow);
						return;
					}
				}
			}

			// The mouse left the tree entirely, so every unpinned window carrying the Guid closes.
			ClosePopupsTree(guidSender);
		}

		public static async void OnMousLeaveRootElement(object sender, MouseEventArgs e)
		{
			UIElement elementUnderMouse = HitTestHelper.GetElementUnderMouse();

			DependencyObject rootElement = (DependencyObject)sender;
			Guid guidRootElement = GetGuid(rootElement);
			// No element is under the mouse. The check passed along returns true when no child
			// popup exists, nothing is hit, or the hit lies outside the child popup.
			if (elementUnderMouse == null)
			{
				await ActionDelayHelper.ExecuteWithDelayAsync(
					() => ClosePopupsTree(guidRootElement),
					() =>
					{
						UIElement currentElementUnderMouse = HitTestHelper.GetElementUnderMouse();
						Window childPopupWindow = GetChildPopupWindow(rootElement);

						if (childPopupWindow == null)
							return true;

						if (currentElementUnderMouse == null)
							return true;

						Window elementUnderMouseWindow = currentElementUnderMouse.FindParentWindow();

						return !Equals(elementUnderMouseWindow, childPopupWindow);
					}, GetDelayMs(null));

				return;
			}

			// Returns when the element under the mouse has the root element stored as its child
			// popup.
			if (Equals(GetChildPopupWindow(elementUnderMouse), rootElement))
				return;

			Window firstParentWindow = elementUnderMouse.FindParentWindow();
			if (firstParentWindow != null)
			{
				Guid guid = GetGuid(firstParentWindow);
				// The mouse moved into a window of the root's own tree, so only the chain below
				// the root is handed over for closing.
				if (guid.Equals(guidRootElement))
				{
					Window rootChildPopupWindow = GetChildPopupWindow(rootElement);
					if (rootChildPopupWindow == null)
						return;

					await ActionDelayHelper.ExecuteWithDelayAsync(
						() => CloseAllChildPopups(rootElement),
						() =>
						{
							UIElement currentElementUnderMouse = HitTestHelper.GetElementUnderMouse();
							Window elementUnderMouseWindow = null;
							if (currentElementUnderMouse != null)
								elementUnderMouseWindow = currentElementUnderMouse.FindParentWindow();

							// True when the mouse is over no window or a window other than the
							// root's child popup.
							return !Equals(elementUnderMouseWindow, rootChildPopupWindow);
						},
						GetDelayMs(rootChildPopupWindow));

					return;
				}
			}

			// In every other case, the whole tree is handed over for closing, but only if the root
			// actually has a popup open.
			Window currentChildPopupWindow = GetChildPopupWindow(rootElement);
			if (currentChildPopupWindow == null)
				return;

			await ActionDelayHelper.ExecuteWithDelayAsync(
				() => ClosePopupsTree(guidRootElement),
				() =>
				{
					UIElement currentElementUnderMouse = HitTestHelper.GetElementUnderMouse();
					Window elementUnderMouseWindow = null;
					if (currentElementUnderMouse != null)
						elementUnderMouseWindow = currentElementUnderMouse.FindParentWindow();

					return !Equals(elementUnderMouseWindow, currentChildPopupWindow);
				}, GetDelayMs(currentChildPopupWindow));
		}

		public static bool IsMouseOverPopupTree(Guid popupTreeGuid)
		{
			UIElement elementUnderMouse = HitTestHelper.GetElementUnderMouse();
			if (elementUnderMouse == null)
				return false;

			// Compares the Guid on the hit element itself, so an element inside a popup matches
			// only if the Guid was set on that element.
			return GetGuid(elementUnderMouse) == popupTreeGuid;
		}

		/// <summary>
		/// Example: a root in a window with no Guid gets a new Guid G, stored on both the root and
		/// the popup. A hover element inside that popup then finds G on its parent window, so its
		/// popup also gets G.
		/// </summary>
		public static void SetGuid(DependencyObject rootElement, Window popupWindow)
		{
			Window parentWindow = rootElement.FindParentWindow();
			Guid guid;
			//If the parent window already belongs to a popups tree, the new popup joins that tree
			if (parentWindow != null && GetGuid(parentWindow) != Guid.Empty)
				guid = GetGuid(parentWindow);
			else
				guid = Guid.NewGuid();

			SetGuid(rootElement, guid);
			SetGuid(popupWindow, guid);
		}

		public static void ClosePopupsTree(Guid guid)
		{
			// Unmarked windows also read Guid.Empty, so without this return every unpinned window
			// without a tree would match and close.
			if (guid == Guid.Empty)
				return;

			AppWindowsHelper.CloseWindows(x => GetGuid(x) == guid && !PinableWindowHelper.GetIsPinned(x));
		}

		public static void CloseAllChildPopupsOfParentWindow(DependencyObject el)
		{
			CloseAllChildPopups(el.FindParentWindow());
		}

		public static void CloseAllChildPopups(DependencyObject obj)
		{
			if (obj == null)
				return;

			Window popupWindow = GetChildPopupWindow(obj);
			// Follows ChildPopupWindow from popup to popup. A pinned popup stays open, but the
			// walk still continues past it to its children.
			while (popupWindow != null)
			{
				PinableWindowHelper.CloseIfNotPinned(popupWindow);
				popupWindow = GetChildPopupWindow(popupWindow);
			}
		}

		public static int GetDelayMs(Window wnd, int baseDelayMs = BaseClosingPopupsDelaysMs)
		{
			// Returns baseDelayMs unchanged, so calls without a base always get 300.
			return baseDelayMs;
		}

		public static int GetDelayMs(double popupX, double popupY, double popupWidth, double popupHeight,
			Point initialMousePosition, Point currentMousePosition, int baseDelayMs)
		{
			return baseDelayMs;
		}
	}
}
