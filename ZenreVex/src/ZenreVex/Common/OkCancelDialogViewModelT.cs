using Common;
using System;
using System.Windows.Input;

namespace ZenreVex.Common
{
	public class OkCancelDialogViewModel<T> : global::Common.ObservableObject, IDialogViewModel<T>
	{
		private readonly Func<bool> _okCanExecute;

		private ViewModelBase<T> _contentViewModel;

		private Action _dialogSuccess;
		private Action _dialogCanceled;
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
			return _okCanExecute?.Invoke() ?? true;
		}

		private void OkClicked()
		{
			DialogResult = ContentViewModel.GetModel();
			_dialogSuccess?.Invoke();
		}

		public event Action DialogSuccess {
			add {
				Action oldValue = this._dialogSuccess;
				Action newValue;
				do {
					oldValue = this._dialogSuccess;
					newValue = (Action)Delegate.Combine(oldValue, value);
				} while(System.Threading.Interlocked.CompareExchange(ref _dialogSuccess, newValue, oldValue) != oldValue);
			}
			remove {
				Action oldValue = this._dialogSuccess;
				Action newValue;
				do {
					oldValue = this._dialogSuccess;
					newValue = (Action)Delegate.Remove(oldValue, value);
				} while(System.Threading.Interlocked.CompareExchange(ref _dialogSuccess, newValue, oldValue) != oldValue);
			}
		}

		public event Action DialogCanceled {
			add {
				Action oldValue = this._dialogCanceled;
				Action newValue;
				do {
					oldValue = this._dialogCanceled;
					newValue = (Action)Delegate.Combine(oldValue, value);
				} while(System.Threading.Interlocked.CompareExchange(ref _dialogCanceled, newValue, oldValue) != oldValue);
			}
			remove {
				Action oldValue = this._dialogCanceled;
				Action newValue;
				do {
					oldValue = this._dialogCanceled;
					newValue = (Action)Delegate.Remove(oldValue, value);
				} while(System.Threading.Interlocked.CompareExchange(ref _dialogCanceled, newValue, oldValue) != oldValue);
			}
		}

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
			_dialogCanceled?.Invoke();
		}
	}
}
