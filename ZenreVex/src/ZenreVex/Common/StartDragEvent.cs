using System;
using System.Windows;
using System.Windows.Input;
using Common;

namespace ZenreVex.Common
{
	/// <summary>
	/// Прикрепляемое поведение, которое генерирует события начала перетаскивания (PreviewDragInitiated и DragInitiated),
	/// когда мышь с зажатой кнопкой смещается дальше системного порога.
	/// Элементы с IsBlocked = true не начинают перетаскивание.
	/// </summary>
	public class StartDragEvent
	{
		/// <summary>
		/// Bubbling event raised once a press-and-move passes the system drag threshold, after the
		/// tunnelling PreviewDragInitiated for the same move.
		/// </summary>
		public static readonly RoutedEvent DragInitiatedEvent = EventManager.RegisterRoutedEvent("DragInitiated",
			RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(StartDragEvent));

		public static readonly RoutedEvent PreviewDragInitiatedEvent = EventManager.RegisterRoutedEvent("PreviewDragInitiated",
			RoutingStrategy.Tunnel, typeof(RoutedEventHandler), typeof(StartDragEvent));

		public static readonly DependencyProperty IsBlockedProperty = DependencyProperty.RegisterAttached("IsBlocked",
			typeof(bool), typeof(StartDragEvent), new PropertyMetadata(false));

		/// <summary>
		/// Per-element guard so mouse-move handlers are attached at most once, since both the
		/// preview and bubbling button-down handlers call PreviewHook.
		/// </summary>
		public static readonly DependencyProperty SubscribedToMouseMoveProperty = DependencyProperty
			.RegisterAttached("SubscribedToMouseMove", typeof(bool), typeof(StartDragEvent),
				new PropertyMetadata(false));

		public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached("Enabled",
			typeof(bool), typeof(StartDragEvent), new PropertyMetadata(false, OnEnabledChanged));

		public static readonly DependencyProperty DragByRightMouseProperty = DependencyProperty.RegisterAttached("DragByRightMouse",
			typeof(bool), typeof(StartDragEvent), new PropertyMetadata(false));

		/// <summary>
		/// Позиция координат, с которой начали драг(используется для вычисления длины)
		/// </summary>
		private static Point StartPosition;
		/// <summary>
		/// Драг с левой кнопкой поймали
		/// </summary>
		private static bool DragCaughtByLeft;
		/// <summary>
		/// Драг с правой кнопки поймали
		/// </summary>
		private static bool DragCaughtByRight;

		/// <summary>
		/// Добавляет обработчик события DragInitiated, если элемент является UIElement.
		/// </summary>
		/// <param name="d">Элемент.</param>
		/// <param name="handler">Обработчик.</param>
		public static void AddDragInitiatedHandler(DependencyObject d, RoutedEventHandler handler)
		{
			if (d is UIElement)
				((UIElement)d).AddHandler(StartDragEvent.DragInitiatedEvent, handler);
		}

		/// <summary>
		/// Добавляет обработчик события PreviewDragInitiated, если элемент является UIElement.
		/// </summary>
		/// <param name="d">Элемент.</param>
		/// <param name="handler">Обработчик.</param>
		public static void AddPreviewDragInitiatedHandler(DependencyObject d, RoutedEventHandler handler)
		{
			if (d is UIElement)
				((UIElement)d).AddHandler(StartDragEvent.PreviewDragInitiatedEvent, handler);
		}
		/// <summary>
		/// Получить значение аттача IsBlocked
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static bool GetIsBlocked(DependencyObject obj)
		{
			return (bool)obj.GetValue(IsBlockedProperty);
		}
		/// <summary>
		/// Установить значение аттача
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="value"></param>
		public static void SetIsBlocked(DependencyObject obj, bool value)
		{
			obj.SetValue(IsBlockedProperty, value);
		}
		/// <summary>
		/// Показывает, привязан ли уже обработчик
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static bool GetSubscribedToMouseMove(DependencyObject obj)
		{
			return (bool)obj.GetValue(SubscribedToMouseMoveProperty);
		}
		/// <summary>
		/// Устанавливает, привязан ли уже обработчик
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="value"></param>
		public static void SetSubscribedToMouseMove(DependencyObject obj, bool value)
		{
			obj.SetValue(SubscribedToMouseMoveProperty, value);
		}

		/// <summary>
		/// Удаляет обработчик события DragInitiated, если элемент является UIElement.
		/// </summary>
		/// <param name="d">Элемент.</param>
		/// <param name="handler">Обработчик.</param>
		public static void RemoveDragInitiatedrHandler(DependencyObject d, RoutedEventHandler handler)
		{
			if (d is UIElement)
				((UIElement)d).RemoveHandler(StartDragEvent.DragInitiatedEvent, handler);
		}

		/// <summary>
		/// Gets the Enabled attached property value.
		/// </summary>
		/// <param name="obj">The UIElement.</param>
		/// <returns>The Enabled attached property value.</returns>  
		public static bool GetEnabled(DependencyObject obj)
		{
			return (bool)obj.GetValue(EnabledProperty);
		}
		/// <summary>
		/// Sets the Enabled attached property value.
		/// </summary>
		/// <param name="obj">The UIElement.</param>
		/// <param name="value">The new Enabled attached property value.</param>  
		public static void SetEnabled(DependencyObject obj, bool value)
		{
			obj.SetValue(EnabledProperty, value);
		}
		/// <summary>
		/// Показывает разрешен ли ПКМ драг
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static bool GetDragByRightMouse(DependencyObject obj)
		{
			return (bool)obj.GetValue(DragByRightMouseProperty);
		}
		/// <summary>
		/// Разрешить или нет ПКМ драг
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="value"></param>
		public static void SetDragByRightMouse(DependencyObject obj, bool value)
		{
			obj.SetValue(DragByRightMouseProperty, value);
		}

		/// <summary>
		/// Only FrameworkElements get the behaviour. Handlers are attached on Loaded, whatever the
		/// new value is. DragByRightMouse is read at that moment, so it must be set before load to
		/// pick the right button.
		/// </summary>
		private static void OnEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is FrameworkElement el)
			{
				el.Loaded += (a, b) =>
					{
						if (GetDragByRightMouse(el))
						{
							el.PreviewMouseRightButtonUp += OnMouseRightButtonUp;
							el.PreviewMouseRightButtonDown += OnMouseRightButtonDown;
							el.MouseRightButtonDown += OnMouseDownRightButton;
						}
						else
						{
							el.MouseLeftButtonDown += OnMouseDownLeftButton;
							el.PreviewMouseLeftButtonDown += OnMouseLeftButtonDown;
							el.PreviewMouseLeftButtonUp += OnMouseLeftButtonUp;
						}
					};
				}
		}

		/// <summary>
		/// Проверяет, пройдена ли дистанция от стартовой точки и можно ли начать перетаскивание
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static bool CanStartDrag(object sender, MouseEventArgs e)
		{
			// Positions are taken relative to the root, so the start and current points are
			// comparable across elements. Example: if both thresholds are 4, a start of (100,100)
			// and a current point of (103,106) pass only on Y (6 > 4).
			var length = StartPosition - e.GetPosition(null);
			// && binds tighter than ||. The right-button branch also needs DragByRightMouse, but
			// the left-button branch does not check it. One axis exceeding its threshold is
			// enough.
			if ((GetDragByRightMouse((DependencyObject) sender) && e.RightButton == MouseButtonState.Pressed && DragCaughtByRight ||
			     e.LeftButton == MouseButtonState.Pressed && DragCaughtByLeft) &&
			    (Math.Abs(length.X) > SystemParameters.MinimumHorizontalDragDistance ||
			     Math.Abs(length.Y) > SystemParameters.MinimumVerticalDragDistance))
			{
				// A blocked element directly under the cursor never starts a drag.
				if (GetIsBlocked((DependencyObject) e.OriginalSource))
				{
					return false;
				}
				if (e.OriginalSource != sender)
				{
					if (e.OriginalSource is UIElement)
					{
						// Walks up from the hit element and stops at the first blocked ancestor or
						// at sender itself. Only a blocked ancestor found below sender cancels the
						// drag.
						var el = ((UIElement) e.OriginalSource).FindParent(x => GetIsBlocked(x) || Equals(x, sender));
						if (el != null && !Equals(el, sender))
						{
							if (GetIsBlocked(el))
							{
								return false;
							}
						}
					}
				}
				return true;
			}
			return false;
		}
		/// <summary>
		/// Срабатывает при нажатии левой кнопки над самим элементом
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void OnMouseDownLeftButton(object sender, MouseButtonEventArgs e)
		{
			PreviewHook(sender);
			StartPosition = e.GetPosition(null);
		}
		/// <summary>
		/// Срабатывает при нажатии левой кнопки над элементом или его дочерним элементом
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			PreviewHook(sender);
			StartPosition = e.GetPosition(null);
			DragCaughtByLeft = true;
		}
		/// <summary>
		/// Функция вызывается когда кнопка отпущена над элементом
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			DragCaughtByLeft = false;
			PreviewUnhook(sender);
			// The start point is cleared to (0,0) so a stale press position cannot carry into the
			// next press.
			StartPosition = new Point();
		}
		/// <summary>
		/// Срабатывает при нажатии правой кнопки над элементом или его дочерним элементом
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void OnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Right-button handlers are attached only when the flag was true at load. The flag is
			// checked again because it may have changed since.
			if (GetDragByRightMouse(sender as DependencyObject))
			{
				PreviewHook(sender);
			}
			StartPosition = e.GetPosition(null);
			DragCaughtByRight = true;
		}
		/// <summary>
		/// Срабатывает когда правая кнопка отпущена над элементом
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (GetDragByRightMouse(sender as DependencyObject))
			{
				PreviewUnhook(sender);
			}
			DragCaughtByRight = false;
			StartPosition = new Point();
		}
		/// <summary>
		/// Срабатывает при нажатии правой кнопки над самим элементом
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void OnMouseDownRightButton(object sender, MouseButtonEventArgs e)
		{
			if (GetDragByRightMouse(sender as DependencyObject))
			{
				PreviewHook(sender);
			}
			StartPosition = e.GetPosition(null);
		}

		/// <summary>
		/// Подписывает элемент на перемещение мыши, если он ещё не подписан
		/// </summary>
		/// <param name="sender"></param>
		private static void PreviewHook(object sender)
		{
			var el = (UIElement) sender;
			if (!GetSubscribedToMouseMove(el))
			{
				// Both moves are subscribed: the preview one raises PreviewDragInitiated, and the
				// bubbling one raises DragInitiated and then unhooks both.
				el.MouseMove += OnMouseMove;
				el.PreviewMouseMove += OnPreviewMouseMove;
				SetSubscribedToMouseMove(el, true);
			}
		}
		/// <summary>
		/// Отписывает элемент от перемещения мыши, если он был подписан
		/// </summary>
		/// <param name="sender"></param>
		private static void PreviewUnhook(object sender)
		{
			var el = (UIElement) sender;
			if (GetSubscribedToMouseMove(el))
			{
				el.MouseMove -= OnMouseMove;
				el.PreviewMouseMove -= OnPreviewMouseMove;
				SetSubscribedToMouseMove(el, false);
			}
		}

		/// <summary>
		/// Конвертация события
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void OnPreviewMouseMove(object sender, MouseEventArgs e)
		{
			if (CanStartDrag(sender, e))
			{
				((UIElement) sender).RaiseEvent(new RoutedEventArgs(StartDragEvent.PreviewDragInitiatedEvent, sender));
			}
		}
		/// <summary>
		/// Конвертация события
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void OnMouseMove(object sender, MouseEventArgs e)
		{
			var el = (UIElement)sender;
			if (CanStartDrag(sender, e))
			{
				el.RaiseEvent(new RoutedEventArgs(StartDragEvent.DragInitiatedEvent, sender));
				// Unhooking after raising means DragInitiated fires at most once per press. Hooks
				// return on the next button-down.
				PreviewUnhook(sender);
			}
		}
	}
}
