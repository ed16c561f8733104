/*
 * Opens editor windows for one MultiEntity type, building the editor view model from the entity
 * and the supplied view-model factory. ShowEditor opens a window that does not block, placed near
 * the mouse. ShowEditorDialog opens a topmost modal window and returns the view model's
 * DialogResult once it closes.
 */
using System;
using System.Windows;

using Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
	public class MultiEntityEditorService<T, TViewModel> : IMultiEntityEditorService<T> where T : MultiEntity where TViewModel : ViewModelBase<T>
	{
		private readonly Func<T, TViewModel> viewModelConstructor;

		public MultiEntityEditorService(Func<T, TViewModel> viewModelConstructor)
		{
			this.viewModelConstructor = viewModelConstructor;
		}

		public void ShowEditor(int entityId)
		{
			ShowEditor(MultyEntityExtensions.GetEntity<T>(entityId));
		}

		public void ShowEditor(T entity)
		{
			var vm = new MultiEntityEditorViewModel<T, TViewModel>(entity, viewModelConstructor);
			var wnd = new MultiEntityEditorWindow<T>
			{
				Style = (Style)Application.Current.FindResource("MultiEntityEditorWindowStyle"),
				DataContext = vm,
			};
			WindowPositionHelper.SetOpenNearMouseToFitMonitor(wnd);
			
			// Activating on Loaded gives the new window focus once it is on screen.
			wnd.Loaded += (s, e) => wnd.Activate();
			
			wnd.Show();
		}

		public T ShowEditorDialog(T entityToEdit)
		{
			var vm = new MultiEntityEditorViewModel<T, TViewModel>(entityToEdit, viewModelConstructor);
			
			var wnd = new MultiEntityEditorWindow<T>
			{
				Style = (Style)Application.Current.FindResource("MultiEntityEditorWindowStyle"),
				DataContext = vm,
				Topmost = true,
			};
			
			WindowPositionHelper.SetOpenNearMouseToFitMonitor(wnd);
			
			// A successful dialog closes the window, which ends the blocking ShowDialog call
			// below.
			vm.DialogSuccess += wnd.Close;
			wnd.ShowDialog();

			return vm.DialogResult;
		}
	}
}
