/*
 * Wraps untyped dialog content and exposes OK and Cancel commands. OK is enabled only when the
 * content passes its own checks.
 */
using Common;
using System.ComponentModel;
using System.Windows.Input;

namespace ZenreVex.Common
{
	public class OkCancelDialogViewModel : global::Common.ObservableObject
	{
		private object _content;

		public OkCancelDialogViewModel(object content)
		{
			this.Content = content;
		}

		public object Content {
			get {
				return _content;
			}
			set {
				_content = value;
				base.RaisePropertyChanged("Content");
			}
		}

		public ICommand OkCommand => new RelayCommand(OkClicked, CanOkClick);

		public ICommand CancelCommand => new RelayCommand(CancelClicked);

		private void CancelClicked()
		{
		}

		/// <summary>
		/// OK is disabled when the content implements IOkCancelDialogContent and refuses, or
		/// implements IDataErrorInfo with a non-null Error. Content that implements neither always
		/// allows OK.
		/// </summary>
		private bool CanOkClick()
		{
			if(Content is IOkCancelDialogContent)
			{
				var content = Content.Cast<IOkCancelDialogContent>();
				if(!content.OkCanExecute()) {
					return false;
				}
			}
			if(Content is IDataErrorInfo && Content.Cast<IDataErrorInfo>().Error != null)
			{
				return false;
			}

			return true;
		}

		private void OkClicked()
		{
		}
	}
}
