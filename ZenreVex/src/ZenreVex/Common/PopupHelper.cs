/*
 * WPF attached properties that add behaviour in XAML to popups, windows and selectable elements,
 * each wired up from a property-changed callback. PopupHelper closes a popup on a click, tells an
 * observer when the enclosing Popup closes, and turns a window into a click trigger that opens the
 * main statistics popup. SelectableController passes left or right mouse presses to the
 * ISelectionScope data contexts above the clicked element until one handles the press. It
 * remembers the handled event args so the same press is not processed twice. SizeBindingHelper
 * copies an element's actual size into a bindable attached Size property on load and on each
 * resize.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using Popup = System.Windows.Controls.Primitives.Popup;
using System.Windows.Input;
using Common;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Common
{
    public static class PopupHelper
    {
        /// <summary>
        /// Defaults to false, and its change callback is what attaches the closing handler.
        /// </summary>
        public static readonly DependencyProperty CloseOnClickProperty = DependencyProperty.RegisterAttached(
           "CloseOnClick", typeof(bool), typeof(PopupHelper), new PropertyMetadata(false, OnCloseOnClickChanged));

        public static bool GetCloseOnClick(DependencyObject obj)
        {
            return (bool) obj.GetValue(CloseOnClickProperty);
        }

        public static void SetCloseOnClick(DependencyObject obj, bool value)
        {
            obj.SetValue(CloseOnClickProperty, value);
        }



        public static readonly DependencyProperty IsMainPopupProperty = DependencyProperty.RegisterAttached(
           "IsMainPopup", typeof(bool), typeof(PopupHelper), new PropertyMetadata(false));

        public static bool GetIsMainPopup(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsMainPopupProperty);
        }

        public static void SetIsMainPopup(DependencyObject obj, bool value)
        {
            obj.SetValue(IsMainPopupProperty, value);
        }





        public static readonly DependencyProperty PlayerProperty = DependencyProperty.RegisterAttached(
           "Player", typeof(NicknameRoom), typeof(PopupHelper), new PropertyMetadata(default(NicknameRoom)));

        public static NicknameRoom GetPlayer(DependencyObject obj)
        {
            return (NicknameRoom) obj.GetValue(PlayerProperty);
        }

        public static void SetPlayer(DependencyObject obj, NicknameRoom value)
        {
            obj.SetValue(PlayerProperty, value);
        }



        public static readonly DependencyProperty ParentPopupClosedObserverProperty = DependencyProperty.RegisterAttached("ParentPopupClosedObserver", typeof(IParentPopupClosedObserver), typeof(PopupHelper), new PropertyMetadata(default(IParentPopupClosedObserver), OnParentPopupClosedObserverChanged));

        public static IParentPopupClosedObserver GetParentPopupClosedObserver(DependencyObject obj)
        {
            return (IParentPopupClosedObserver) obj.GetValue(ParentPopupClosedObserverProperty);
        }

        public static void SetParentPopupClosedObserver(DependencyObject obj, IParentPopupClosedObserver value)
        {
            obj.SetValue(ParentPopupClosedObserverProperty, value);
        }

        private static void OnParentPopupClosedObserverChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // Only a non-null observer leads to a subscription. The Popup lookup is left to the
            // Loaded handler instead of being done here.
            if (args.NewValue == null)
                return;

            obj.Cast<FrameworkElement>().Loaded += OnObservedElementLoaded;
        }

        private static void OnObservedElementLoaded(object sender, RoutedEventArgs args)
        {
            FrameworkElement el = (FrameworkElement) sender;
            // The handler removes itself, so a later Loaded event on the same element does not
            // attach a second Closed handler.
            el.Loaded -= OnObservedElementLoaded;

            // The observer may have been cleared between being set and the element loading.
            if (GetParentPopupClosedObserver(el) == null)
                return;

            // The lambda reads the attached property when the popup closes rather than keeping the
            // observer it saw at load time, so it calls whichever observer is set at that moment.
            el.FindParent<Popup>().Closed += (s, e1) => GetParentPopupClosedObserver(el).OnParentPopupClosed();
        }

        private static void OnCloseOnClickChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // Only a change whose resulting value is true adds a handler. The object is then used
            // as a Popup, and any left-button press on it sets IsOpen to false.
            if (!GetCloseOnClick(obj))
                return;
            Popup popup = obj as Popup;
            popup.MouseLeftButtonDown += (s, e1) => popup.IsOpen = false;
        }


        /// <summary>
        /// Returns the same window so calls can be chained. MouseMoveMonitor records whether the
        /// mouse has moved over the window. A press after any movement is ignored, and only a press
        /// without movement closes the window and opens the main popup for the player's nickname
        /// and room.
        /// </summary>
        public static Window ToOpenMainPopupOnClickWithoutMove(this Window wnd, NicknameRoom player, GameTypeOption gameType, ZenreVex.DataView.StatisticsViewContext context, ZenreVex.ParseAndProcess.Hand currentHand = null)
        {
            MouseMoveMonitor.SetToMonitorMouseMove(wnd, true);
            wnd.PreviewMouseLeftButtonDown += (s, e) =>
            {
                if (MouseMoveMonitor.GetMouseMovedOnce(wnd))
                    return;

                // The window is closed before the main popup is shown.
                wnd.Close();

                ZenreVex.DataView.StatisticsPopupService.ShowMainPopup(player.Nickname, player.Room, gameType, context, currentHand, null, false);
            };
            return wnd;
        }

    }

    public class PopupWindowHelper
    {
        /// <summary>
        /// Plain storage defaulting to false. It has no change callback, so setting it triggers
        /// nothing here.
        /// </summary>
        public static readonly DependencyProperty IsPinnedProperty = DependencyProperty.RegisterAttached(
          "IsPinned", typeof(bool), typeof(PopupWindowHelper), new PropertyMetadata(default(bool)));

        public static bool GetIsPinned(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsPinnedProperty);
        }

        public static void SetIsPinned(DependencyObject obj, bool value)
        {
            obj.SetValue(IsPinnedProperty, value);
        }
    }

    public class Selectable
    {
    }

	public class SelectableController
	{
		/// <summary>
		/// Enabled hooks the tunnelling preview events, while EnableByBubble hooks the bubbling
		/// events. Both use the same two handlers.
		/// </summary>
		public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached(
			"Enabled", typeof(bool), typeof(SelectableController), new PropertyMetadata(false, OnPropertyChanged));

		public static bool GetEnabled(DependencyObject obj)
		{
			return (bool)obj.GetValue(EnabledProperty);
		}

		public static void SetEnabled(DependencyObject obj, bool value)
		{
			obj.SetValue(EnabledProperty, value);
		}

		// property

		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.RegisterAttached(
			"IsSelected", typeof(bool), typeof(SelectableController), new PropertyMetadata(false));

		public static bool GetIsSelected(DependencyObject obj)
		{
			return (bool)obj.GetValue(IsSelectedProperty);
		}

		public static void SetIsSelected(DependencyObject obj, bool value)
		{
			obj.SetValue(IsSelectedProperty, value);
		}


		// property

		public static readonly DependencyProperty ToSelectOnRightClickProperty = DependencyProperty.RegisterAttached(
			"ToSelectOnRightClick", typeof(bool), typeof(SelectableController), new PropertyMetadata(false));

		public static bool GetToSelectOnRightClick(DependencyObject obj)
		{
			return (bool)obj.GetValue(ToSelectOnRightClickProperty);
		}

		public static void SetToSelectOnRightClick(DependencyObject obj, bool value)
		{
			obj.SetValue(ToSelectOnRightClickProperty, value);
		}

		// property

		public static readonly DependencyProperty EnableByBubbleProperty = DependencyProperty.RegisterAttached(
			"EnableByBubble", typeof(bool), typeof(SelectableController), new PropertyMetadata(false,
				(obj, args) =>
				{
					obj.Cast<UIElement>().MouseLeftButtonDown += OnSelectClick;
					obj.Cast<UIElement>().MouseRightButtonDown += OnRightSelectClick;
				}));

		public static bool GetEnableByBubble(DependencyObject obj)
		{
			return (bool)obj.GetValue(EnableByBubbleProperty);
		}

		public static void SetEnableByBubble(DependencyObject obj, bool value)
		{
			obj.SetValue(EnableByBubbleProperty, value);
		}

		// event handlers

		private static void OnPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			// Runs on each change of Enabled, whatever the new value, and adds the preview
			// handlers. These fire on the way down the tree, before the element's bubbling
			// handlers.
			obj.Cast<UIElement>().PreviewMouseLeftButtonDown += OnSelectClick;
			obj.Cast<UIElement>().PreviewMouseRightButtonDown += OnRightSelectClick;
		}


		/// <summary>
		/// Shared by every element. Elements along one event route receive the same
		/// MouseButtonEventArgs instance, so comparing references lets a press that a scope already
		/// handled be skipped by handlers further along the route.
		/// </summary>
		private static MouseButtonEventArgs lastHandledArgs;
		private static void OnRightSelectClick(object sender, MouseButtonEventArgs args)
		{
			// A right-button press is treated as a selection click only when the sender has
			// ToSelectOnRightClick set.
			if (GetToSelectOnRightClick(sender as DependencyObject))
				OnSelectClick(sender, args);
		}

		private static void OnSelectClick(object sender, MouseButtonEventArgs args)
		{
			if (lastHandledArgs == args)
				return; // avoid stack overflow
			// Scopes come from the data contexts above the original source, or above the sender
			// when the source is not a FrameworkElement. The source's own data context is put at
			// index 0 when it is a scope, so it is offered the selection first.
			System.Collections.Generic.List<ISelectionScope> selectionScopes = (args.OriginalSource as FrameworkElement ?? sender as FrameworkElement).FindAllParentsDataContexts<ISelectionScope>();
			if ((args.OriginalSource as FrameworkElement)?.DataContext is ISelectionScope)
				selectionScopes.Insert(0, args.OriginalSource.Cast<FrameworkElement>().DataContext as ISelectionScope);
			foreach (ISelectionScope selectionScope in selectionScopes)
			{
				object ui = args.OriginalSource is UIElement ? args.OriginalSource : sender;
				// The selectable is either the clicked element itself or the first ISelectable
				// data context found above it.
				ISelectable selectable = ui as ISelectable ?? ((UIElement)ui).FindParentsDataContext<ISelectable>();
				if (selectable == null) continue;

				// The selectable must be the sender's own DataContext. A press inside a nested
				// selectable is therefore not acted on by an outer element's handler.
				if (selectable != ((FrameworkElement)sender).DataContext) continue;


				// Because Keyboard.Modifiers is compared for equality, Ctrl or Shift counts only
				// when pressed alone. With Ctrl+Shift held, both flags are false. The right-button
				// flag reads the current mouse state, not the event.
				SelectionInitiatedArgs selectionInitiatedArgs = new SelectionInitiatedArgs(selectable, Keyboard.Modifiers == ModifierKeys.Control, Keyboard.Modifiers == ModifierKeys.Shift,
					Mouse.RightButton == MouseButtonState.Pressed);
				selectionScope.OnSelectionInitiated(selectionInitiatedArgs);
				// The first scope that sets Handled ends the loop, and its args are recorded for
				// the reentry check above.
				if (selectionInitiatedArgs.Handled)
				{
					lastHandledArgs = args;
					break;
				}
			}
		}

	}

	public class SizeBindingHelper
    {
        public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached(
            "Enabled", typeof (bool), typeof (SizeBindingHelper), new PropertyMetadata(false, 
                (obj, args) => 
                {
                    FrameworkElement el = (FrameworkElement) obj;

                    // Only a change to true subscribes; a change to false adds nothing. Loaded
                    // supplies the first value and SizeChanged keeps it current. For example, an
                    // element laid out at 200 by 30 gets a Size of (200, 30).
                    if ((bool) args.NewValue)
                    {
                        el.SizeChanged += (s, e1) => SetSize(el, new Size(el.ActualWidth, el.ActualHeight));

                        el.Loaded += (s, e1) => SetSize(el, new Size(el.ActualWidth, el.ActualHeight));
                    }
                }));

        public static bool GetEnabled(DependencyObject obj)
        {
            return (bool) obj.GetValue(EnabledProperty);
        }

        public static void SetEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(EnabledProperty, value);
        }

        /// <summary>
        /// Holds the default empty Size until the element loads with Enabled set.
        /// </summary>
        public static readonly DependencyProperty SizeProperty = DependencyProperty.RegisterAttached(
            "Size", typeof (Size), typeof (SizeBindingHelper), new PropertyMetadata(default(Size)));

        public static Size GetSize(DependencyObject obj)
        {
            return (Size) obj.GetValue(SizeProperty);
        }

        public static void SetSize(DependencyObject obj, Size value)
        {
            obj.SetValue(SizeProperty, value);
        }
    }
}
