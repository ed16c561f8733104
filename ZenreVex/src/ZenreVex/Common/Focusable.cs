/*
 * Records one focused element per focus group in a shared static dictionary keyed by FocusGroup,
 * driven by clicks on elements whose Enabled attached property is true. A click clears IsFocused
 * on the group's current holder and sets it on the clicked element. Setting IsFocused from code or
 * a binding runs the same receive and lose steps through its change callback. Elements that never
 * set FocusGroup all share the default group key, and so share one slot.
 */
namespace ZenreVex.Common
{
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;
	using System.Windows;
	using System.Windows.Input;
	using global::Common;

	public class Focusable
	{
		#region Static Fields

		public static readonly DependencyProperty EnabledProperty =
			DependencyProperty.RegisterAttached("Enabled", typeof (bool), typeof (Focusable),
			                                    new PropertyMetadata(false, EnabledChanged));

		public static readonly DependencyProperty FocusGroupProperty =
			DependencyProperty.RegisterAttached("FocusGroup", typeof (string), typeof (Focusable),
			                                    new PropertyMetadata(string.Empty));

		public static readonly DependencyProperty IsFocusedProperty =
			DependencyProperty.RegisterAttached("IsFocused", typeof (bool), typeof (Focusable),
			                                    new PropertyMetadata(false, IsFocusedChanged));

		/// <summary>
		/// Static, so every element using these properties shares it, and it holds each recorded
		/// element until that element is replaced or removed.
		/// </summary>
		private static Dictionary<string, FrameworkElement> FocusedControls;

		#endregion

		#region Constructors and Destructors

		static Focusable()
		{
			FocusedControls = new Dictionary<string, FrameworkElement>();
		}

		#endregion

		#region Methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool GetEnabled(DependencyObject obj)
		{
			return (bool) obj.GetValue(EnabledProperty);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetFocusGroup(DependencyObject obj)
		{
			return (string) obj.GetValue(FocusGroupProperty);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool GetIsFocused(DependencyObject obj)
		{
			return (bool) obj.GetValue(IsFocusedProperty);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetEnabled(DependencyObject obj, bool value)
		{
			obj.SetValue(EnabledProperty, value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetFocusGroup(DependencyObject obj, string value)
		{
			obj.SetValue(FocusGroupProperty, value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetIsFocused(DependencyObject obj, bool value)
		{
			obj.SetValue(IsFocusedProperty, value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void EnabledChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			// The direct cast means attaching Enabled to something that is not a FrameworkElement
			// throws InvalidCastException.
			FrameworkElement element = (FrameworkElement) sender;

			if (!(bool) e.NewValue)
			{
				return;
			}

			// PreviewMouseDown tunnels, so a click on any child of the element reaches this
			// handler before the child's own MouseDown handlers.
			element.PreviewMouseDown += ElementOnPreviewMouseDown;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void IsFocusedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			FrameworkElement element = sender as FrameworkElement;

			if (element == null) //may be not framework element
			{
				return;
			}

			bool newValue = (bool) e.NewValue;

			if (newValue) //focus received
			{
				OnFocusReceived(element);
			}
			else
			{
				OnFocusLost(element);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void ElementOnPreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			FrameworkElement clickedElement = sender as FrameworkElement;

			string @group = GetFocusGroup(clickedElement);

			// A null result is treated as no element focused in the group, and clicking the
			// current holder changes nothing.
			FrameworkElement focusedElement = FocusedControls.GetValue(@group);

			if (Equals(focusedElement, clickedElement))
			{
				return; //already focused
			}

			if (!Equals(focusedElement, clickedElement) && focusedElement != null)
			{
				// The previous holder's IsFocused becomes false before the clicked element takes
				// the group's slot.
				OnFocusLost(focusedElement); //lost focus in group
			}

			OnFocusReceived(clickedElement);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void OnFocusReceived(FrameworkElement element)
		{
			string @group = GetFocusGroup(element);

			// When the value actually changes, this re-enters IsFocusedChanged, which calls this
			// method again; the inner call sees true already set, so no further callback fires,
			// and both calls store the same element.
			SetIsFocused(element, true);

			FocusedControls.AddOrSet(@group, element);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void OnFocusLost(FrameworkElement element)
		{
			string @group = GetFocusGroup(element);

			SetIsFocused(element, false);

			// Removes the entry by group name alone, whatever element is stored there.
			FocusedControls.RemoveIfExists(@group);
		}

		#endregion
	}
}
