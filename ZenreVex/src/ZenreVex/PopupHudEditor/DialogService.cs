/*
 * Shows a modal WPF window for a dialog view model and hands back the view model's result only
 * when the dialog reports success. ShowOkCancelDialog wraps a view model and its view in the
 * OK/Cancel types and passes them to ShowDialog. ShowDialog builds the window, subscribes to the
 * view model's cancel and success events, and blocks until the window closes. How it closed is
 * stored on the window through the DialogResult attached property.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System;
using Common;

namespace ZenreVex.PopupHudEditor
{
    public class DialogService
    {
		/// <summary>
		/// Attached nullable flag set to false on cancel and true on success; it stays null until
		/// one of those events fires.
		/// </summary>
		public static readonly DependencyProperty DialogResultProperty = 
			DependencyProperty.RegisterAttached("DialogResult", typeof(bool?),
			typeof(DialogService), new PropertyMetadata(null));
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool? GetDialogResult(DependencyObject obj)
		{
			return (bool?)obj.GetValue(DialogResultProperty);
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetDialogResult(DependencyObject obj, bool? value)
		{
			obj.SetValue(DialogResultProperty, value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public T ShowOkCancelDialog<T>(global::Common.ViewModelBase<T> vm, FrameworkElement view = null, Action<Window> applyWndStyle = null) where T : class
		{
			var wrapperVm = new Common.OkCancelDialogViewModel<T>(vm);
			return ShowDialog<T>(wrapperVm, new Common.OkCancelDialogView(view ?? new ContentControl { Content = vm }), applyWndStyle);
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		public T ShowDialog<T>(global::Common.IDialogViewModel<T> viewModel, FrameworkElement view, Action<Window> applyWndStyle = null) where T : class
		{
			// Only the OK/Cancel wrapper gets a default view here, so any other view model needs a
			// non-null view.
			if (view is null && viewModel is Common.OkCancelDialogViewModel<T>)
			{
				view = new Common.OkCancelDialogView(new ContentControl { Content = viewModel });
			}

			// A DataContext the view already has is kept.
			if (view.DataContext is null)
			{
				view.DataContext = viewModel;
			}

			var wnd = new Window
			{
				Content = view,
				Style = (Style)Application.Current.FindResource("WindowDialogStyle"),
				ShowInTaskbar = false,
				Topmost = true
			}.SetOpenInCenterMouse().
			ToMoveWindowByLeftMouse(true);

			if(applyWndStyle != null)
			{
				applyWndStyle(wnd);
			}

			// Each handler stores the flag before closing, so it is in place when ShowDialog
			// returns below.
			viewModel.DialogCanceled += delegate
			{
				DialogService.SetDialogResult(wnd, false);
				wnd.Close();
			};
			viewModel.DialogSuccess += delegate
			{
				DialogService.SetDialogResult(wnd, true);
				wnd.Close();
			};

			wnd.ShowDialog();
			// A window closed any other way leaves the flag null, which returns null just as
			// cancel does.
			bool? result = DialogService.GetDialogResult(wnd);
			if (result != null && result.Value)
				return viewModel.DialogResult;
			else
				return null;
		}
    }
}
