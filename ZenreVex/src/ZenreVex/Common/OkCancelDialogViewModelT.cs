/*
 * Runs a typed OK/Cancel dialog around a content view model. OK stores ContentViewModel.GetModel()
 * in DialogResult and then raises DialogSuccess. Cancel only raises DialogCanceled and leaves
 * DialogResult unchanged.
 */
using Common;
using System;
using System.Windows.Input;

namespace ZenreVex.Common
{
	public class OkCancelDialogViewModel<T> : global::Common.ObservableObject, IDialogViewModel<T>
	{
		private readonly Func<bool> _okCanExecute;

		private ViewModelBase<T> _contentViewModel;

		private T _dialogResult;

		public ViewModelBase<T> ContentViewModel {
			get {
				return _contentViewModel;
			}
			set {
				_contentViewModel = value;
			}
		}

		public OkCancelDialogViewModel(ViewModelBase<T> contentViewModel, Func<bool> okCanExecute = null)
		{
			this._okCanExecute = okCanExecute;
			this.ContentViewModel = contentViewModel;
		}

		public ICommand OkCommand => new RelayCommand(OkClicked, CanOkClick);

		public ICommand CancelCommand => new RelayCommand(CancelClicked);

		private bool CanOkClick()
		{
			// When no okCanExecute delegate is passed, OK is always enabled.
			return _okCanExecute?.Invoke() ?? true;
		}

		private void OkClicked()
		{
			// DialogResult is assigned before DialogSuccess fires, so handlers can read it.
			DialogResult = ContentViewModel.GetModel();
			DialogSuccess?.Invoke();
		}

		public event Action DialogSuccess;

		public event Action DialogCanceled;

		public T DialogResult {
			get {
				return _dialogResult;
			}
			set {
				_dialogResult = value;
			}
		}

		private void CancelClicked()
		{
			DialogCanceled?.Invoke();
		}
	}
}
