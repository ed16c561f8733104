/*
 * Makes items drawn inside one FrameworkElement respond to the mouse as if they were elements
 * themselves. Setting the attached Enabled property hooks the element's mouse enter, move and
 * leave events, and each pointer position is hit-tested through IDrawnElementsHitTester. When the
 * item under the pointer changes, a bubbling leave event is raised for the old item and an enter
 * event for the new one. Each enter starts a DelayMs timer that raises a hover event if the
 * pointer is still on that item.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Common;

namespace ZenreVex.Common
{
	/// <summary>
	/// Carries the element that ran the hit test and the item it found, which can be any object the
	/// hit tester returns.
	/// </summary>
	public class DrawnElementEventArgs : RoutedEventArgs
	{
		public FrameworkElement DrawnElementsContainer;

		public object DrawnElement;
	}

	public class DrawnElementMouseEvents
	{
		public static readonly DependencyProperty EnabledProperty;
		public static readonly RoutedEvent MouseEnterDrawnElementEvent;
		public static readonly RoutedEvent MouseLeaveDrawnElementEvent;
		public static readonly RoutedEvent MouseHoverDrawnElementEvent;
		public static readonly DependencyProperty DelayMsProperty;

		/// <summary>
		/// Last container and item under the pointer. These fields are static, so one pair serves
		/// every enabled element, and hover timers compare against them.
		/// </summary>
		private static FrameworkElement m_PrewDrawnElementsContainer;
		private static object m_PrewDrawnElement;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool GetEnabled(DependencyObject obj)
		{
			return (bool)obj.GetValue(EnabledProperty);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetEnabled(DependencyObject obj, bool value)
		{
			obj.SetValue(EnabledProperty, value);
		}

		public delegate void DrawnElementRoutedEventHandler(object sender, DrawnElementEventArgs e);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void AddMouseEnterDrawnElementHandler(DependencyObject d, DrawnElementRoutedEventHandler handler)
		{
			UIElement target = d as UIElement;
			if (target != null)
				target.AddHandler(MouseEnterDrawnElementEvent, handler);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void RemoveMouseEnterDrawnElementHandler(DependencyObject d, DrawnElementRoutedEventHandler handler)
		{
			UIElement target = d as UIElement;
			if (target != null)
				target.RemoveHandler(MouseEnterDrawnElementEvent, handler);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void AddMouseLeaveDrawnElementHandler(DependencyObject d, DrawnElementRoutedEventHandler handler)
		{
			UIElement target = d as UIElement;
			if (target != null)
				target.AddHandler(MouseLeaveDrawnElementEvent, handler);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void RemoveMouseLeaveDrawnElementHandler(DependencyObject d, DrawnElementRoutedEventHandler handler)
		{
			UIElement target = d as UIElement;
			if (target != null)
				target.RemoveHandler(MouseLeaveDrawnElementEvent, handler);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void AddMouseHoverDrawnElementHandler(DependencyObject d, DrawnElementRoutedEventHandler handler)
		{
			UIElement target = d as UIElement;
			if (target != null)
				target.AddHandler(MouseHoverDrawnElementEvent, handler);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void RemoveMouseHoverDrawnElementHandler(DependencyObject d, DrawnElementRoutedEventHandler handler)
		{
			UIElement target = d as UIElement;
			if (target != null)
				target.RemoveHandler(MouseHoverDrawnElementEvent, handler);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int GetDelayMs(DependencyObject obj)
		{
			return (int)obj.GetValue(DelayMsProperty);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetDelayMs(DependencyObject obj, int value)
		{
			obj.SetValue(DelayMsProperty, value);
		}



		#region ClassConstructor

		[MethodImpl(MethodImplOptions.NoInlining)]
		static DrawnElementMouseEvents()
		{
			// Defaults to false. The change callback wires up the mouse handlers, so the events
			// start only once this property is set.
			EnabledProperty =
				DependencyProperty.RegisterAttached(
					"Enabled",
					typeof(bool),
					typeof(DrawnElementMouseEvents),
					new PropertyMetadata(false, HandleEnabledChanged));

			MouseEnterDrawnElementEvent =
				EventManager.RegisterRoutedEvent(
					"MouseEnterDrawnElement",
					RoutingStrategy.Bubble,
					typeof(DrawnElementRoutedEventHandler),
					typeof(DrawnElementMouseEvents));

			MouseLeaveDrawnElementEvent =
				EventManager.RegisterRoutedEvent(
					"MouseLeaveDrawnElement",
					RoutingStrategy.Bubble,
					typeof(DrawnElementRoutedEventHandler),
					typeof(DrawnElementMouseEvents));

			MouseHoverDrawnElementEvent =
				EventManager.RegisterRoutedEvent(
					"MouseHoverDrawnElement",
					RoutingStrategy.Bubble,
					typeof(DrawnElementRoutedEventHandler),
					typeof(DrawnElementMouseEvents));

			// Hover delay in milliseconds, read from the container on each enter; 100 when not
			// set.
			DelayMsProperty =
				DependencyProperty.RegisterAttached(
					"DelayMs",
					typeof(int),
					typeof(DrawnElementMouseEvents),
					new UIPropertyMetadata(100));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void HandleEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			FrameworkElement sourceElement = (FrameworkElement) d;

			sourceElement.MouseEnter += HandleMouseEnter;
			sourceElement.MouseLeave += HandleMouseLeave;
			sourceElement.MouseMove += HandleMouseMove;
			// Listening to its own enter event lets this class start a hover timer for each item
			// the element reports as entered.
			AddMouseEnterDrawnElementHandler(sourceElement, HandleDrawnElementMouseEnter);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void HandleMouseEnter(object sender, MouseEventArgs e)
		{
			FrameworkElement sender1 = (FrameworkElement)sender;

			// A null result means no drawn item lies under the pointer.
			var hitedItem = sender1.Cast<IDrawnElementsHitTester>().GetHitedDrawnElement(e.GetPosition(sender1));
			// The != on object compares references, so a new object for the same item still counts
			// as a change and fires leave then enter.
			if (hitedItem != m_PrewDrawnElement)
			{
				if (m_PrewDrawnElement != null)
					m_PrewDrawnElementsContainer.RaiseEvent(new DrawnElementEventArgs { RoutedEvent = MouseLeaveDrawnElementEvent, DrawnElementsContainer = m_PrewDrawnElementsContainer, DrawnElement = m_PrewDrawnElement });

				if (hitedItem != null)
					sender1.RaiseEvent(new DrawnElementEventArgs { RoutedEvent = MouseEnterDrawnElementEvent, DrawnElementsContainer = sender1, DrawnElement = hitedItem });
			}

			// The container is recorded even when the item is unchanged or null, so later leave
			// events go to this element.
			m_PrewDrawnElementsContainer = sender1;
			m_PrewDrawnElement = hitedItem;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void HandleMouseLeave(object sender, MouseEventArgs e)
		{
			// Leaving the container ends any item hover: the last item gets its leave event, and
			// clearing both fields makes a pending hover timer find no match.
			if (m_PrewDrawnElement != null)
				m_PrewDrawnElementsContainer.RaiseEvent(new DrawnElementEventArgs { RoutedEvent = MouseLeaveDrawnElementEvent, DrawnElementsContainer = m_PrewDrawnElementsContainer, DrawnElement = m_PrewDrawnElement });

			m_PrewDrawnElement = null;
			m_PrewDrawnElementsContainer = null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void HandleMouseMove(object sender, MouseEventArgs e)
		{
			FrameworkElement sender1 = (FrameworkElement)sender;
			var hitedItem = sender1.Cast<IDrawnElementsHitTester>().GetHitedDrawnElement(e.GetPosition(sender1));
			// For example, moving from item A to item B raises leave for A on the recorded
			// container, raises enter for B on this element, and records B. Moving onto empty
			// space raises only the leave and records null.
			if (hitedItem != m_PrewDrawnElement)
			{
				if (m_PrewDrawnElement != null)
					m_PrewDrawnElementsContainer.RaiseEvent(new DrawnElementEventArgs { RoutedEvent = MouseLeaveDrawnElementEvent, DrawnElementsContainer = m_PrewDrawnElementsContainer, DrawnElement = m_PrewDrawnElement });

				if (hitedItem != null)
					sender1.RaiseEvent(new DrawnElementEventArgs { RoutedEvent = MouseEnterDrawnElementEvent, DrawnElementsContainer = sender1, DrawnElement = hitedItem });

				// The container field keeps the value set by mouse enter.
				m_PrewDrawnElement = hitedItem;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void HandleDrawnElementMouseEnter(object sender, DrawnElementEventArgs e)
		{
			// Each entered item gets its own timer on the application dispatcher at Send priority,
			// so several timers can be pending at once.
			DispatcherTimer timer = new DispatcherTimer(
				TimeSpan.FromMilliseconds(GetDelayMs(e.DrawnElementsContainer)),
				DispatcherPriority.Send,
				HandleTimerForHoverEvent,
				Application.Current.Dispatcher);

			// The args are kept in Tag so the tick knows which item and container started this
			// timer.
			timer.Tag = e;

			timer.Start();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void HandleTimerForHoverEvent(object sender, EventArgs e)
		{
			DispatcherTimer timer = (DispatcherTimer)sender;

			object drawnElement = timer.Tag.Cast<DrawnElementEventArgs>().DrawnElement;
			FrameworkElement drawnElementContainer = timer.Tag.Cast<DrawnElementEventArgs>().DrawnElementsContainer;

			// Stopping on the first tick makes each timer fire once.
			timer.Stop();


			// Uses the item's Equals, unlike the reference check above. If the pointer enters A at
			// 0 ms and moves to B at 50 ms, A's timer ticks at 100 ms, finds B recorded and does
			// nothing.
			if (Equals(drawnElement, m_PrewDrawnElement) && m_PrewDrawnElement != null && m_PrewDrawnElementsContainer != null)
				drawnElementContainer.RaiseEvent(new DrawnElementEventArgs { RoutedEvent = MouseHoverDrawnElementEvent, DrawnElementsContainer = drawnElementContainer, DrawnElement = drawnElement });
		}

		#endregion
	}
}
