/*
 * Holds the title and stack trace for the critical error dialog, and copies the trace to the
 * clipboard, then sets IsCopied and notifies the UI.
 */
using System.Windows;
using System.Windows.Input;
using Common;

namespace ZenreVex.Common
{
	public partial class CriticalErrorDialogViewModel : ObservableObject
	{
		private string errorTitle;

		/// <summary>
		/// ErrorTitle and StackTrace raise no change notification, so values set after binding
		/// won't reach the UI.
		/// </summary>
		public string ErrorTitle
		{
			get { return this.errorTitle; }
			set { this.errorTitle = value; }
		}

		private string stackTrace;

		public string StackTrace
		{
			get { return this.stackTrace; }
			set { this.stackTrace = value; }
		}

		public ICommand CopyCommand
		{
			// Each read of this property builds a new RelayCommand.
			get { return new RelayCommand(this.CopyStackTraceToClipboard); }
		}

		private void CopyStackTraceToClipboard()
		{
			Clipboard.SetText(this.StackTrace);
			this.IsCopied = true;
		}

		private bool isCopied;

		public bool IsCopied
		{
			get { return this.isCopied; }
			set {
				this.isCopied = value;
				this.RaisePropertyChanged(nameof(this.IsCopied));
			}
		}
	}
}
