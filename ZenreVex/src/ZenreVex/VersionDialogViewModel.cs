using System.Windows.Input;
using Common;

namespace ZenreVex
{
	/// <summary>
	/// Shown while the version installed is not the newest the server named at the start (VersionProvider): the update
	/// downloads the installer and hands over to it (UpdateHelper), or the notice is put off until the next start.
	/// </summary>
	public class VersionDialogViewModel : ObservableObject
	{
		/// <summary>
		/// Read once, when the view model is made. A later change to VersionProvider.NewestVersion
		/// does not open or close the notice.
		/// </summary>
		private bool _isShown = !VersionProvider.IsUpToDate;
		private bool _isUpdating;

		public bool IsShown
		{
			get { return _isShown; }
			set
			{
				_isShown = value;
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Null until the server has named a version.
		/// </summary>
		public string NewestVersion => VersionProvider.NewestVersion == null ? null : VersionProvider.GetUserFriendlyVersion(VersionProvider.NewestVersion);

		public string CurrentVersion => VersionProvider.GetUserFriendlyVersion(VersionProvider.VersionString);

		/// <summary>
		/// A new command is made on each read. Both commands are disabled while an update runs, so
		/// the notice can't be closed mid-download.
		/// </summary>
		public ICommand UpdateCommand => new RelayCommand(Update, () => !_isUpdating);

		public ICommand CloseCommand => new RelayCommand(() => IsShown = false, () => !_isUpdating);

		private async void Update()
		{
			_isUpdating = true;
			await UpdateHelper.DownloadAndUpdate(new DownloadProgressObserver());
			_isUpdating = false;
		}
	}
}
