/*
 * Lets a user paste a hand history into a dialog, accepting it only if Hand.FromHandHistory
 * returns a hand. A parse failure or exception shows a "Parsing error" dialog and keeps the dialog
 * open. The outcome is reported through the DialogSuccess or DialogCanceled event, which are
 * raised without null checks, so a handler must be attached first.
 */
using System;
using System.Windows.Input;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Replayer
{
	public class HandHistoryDialogViewModel : ObservableObject, IDialogViewModel<string>
	{
		#region Private members

		private string handHistory;

		#endregion

		#region Public members

		public event Action DialogSuccess;

		public event Action DialogCanceled;

		public string DialogResult { get; set; }

		public string HandHistory
		{
			get
			{
				return handHistory;
			}
			set
			{
				handHistory = value;
				RaisePropertyChanged("HandHistory");
			}
		}

		public ICommand OkCommand
		{
			get
			{
				// Each read of the property builds a new RelayCommand.
				return new RelayCommand(new Action(OkAction));
			}
		}

		public ICommand CancelCommand
		{
			get
			{
				return new RelayCommand(new Action(CancelAction));
			}
		}

		#endregion

		#region Constructor

		public HandHistoryDialogViewModel()
		{

		}

		#endregion

		#region Private methods

		private void OkAction()
		{
			Hand hand = null;

			// Blank or whitespace-only input still succeeds, but with a null DialogResult so the
			// caller can tell nothing was entered.
			if (string.IsNullOrWhiteSpace(HandHistory))
			{
				DialogResult = null;
				DialogSuccess();
			}
			else
			{
				try
				{
					hand = Hand.FromHandHistory(HandHistory);

					if (hand == null)
						Workflow.Get<IMessageDialogService>().ShowOkDialog("Parsing error");
				}
				catch (Exception ex)
				{
					LogSessions.Replayer.LogException("Can't parse handhistory given by user", ex);
					Workflow.Get<IMessageDialogService>().ShowOkDialog("Parsing error");
				}

				// On either failure path hand stays null, so DialogResult is left unchanged and no
				// event fires.
				if (hand != null)
				{
					DialogResult = HandHistory;
					DialogSuccess();
				}
			}
		}

		private void CancelAction()
		{
			DialogCanceled();
		}

		#endregion
	}
}
