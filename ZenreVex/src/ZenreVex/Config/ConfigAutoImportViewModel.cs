/*
 * Bridges the stored auto-import settings and the settings screen. SetModel copies the model into
 * bindable properties, wrapping each stored folder path string in a FolderModel inside a list view
 * model. GetModel writes the values back into the passed model, turning the list into path strings
 * again, and returns it. The side tracker database is picked through a dialog command that can
 * only run while side import is switched on.
 */
using Common;
using ZenreVex.Database;
using System.Linq;
using System.Windows.Input;

namespace ZenreVex.Config
{
	public class ConfigAutoImportViewModel : ConfigViewModelBase<ConfigAutoImport>
	{
		public ConfigAutoImportViewModel(ConfigAutoImport model, bool setModel = true, object parent = null) : base(model, setModel, parent)
		{
		}

		public override void SetModel(ConfigAutoImport model)
		{
			// Each call builds a new list view model with its own new UndoRedoManager, so it
			// shares no undo manager with a list built by an earlier call.
			AutoImportFolders = new FoldersListViewModel(model.AutoImportFolders.Select(x => new FolderModel { Path = x }).ToList(), new Common.UndoRedo.Zenmenia.UndoRedoManager());
			ArchiveDirectory = new FolderViewModel(new FolderModel { Path = model.ArchiveDirectory });
			EnableArchive = model.EnableArchive;
			EnableImportFromSideTracker = model.EnableImportFromSideTracker;
			SideDatabaseName = model.SideDatabaseName;
			// A null stored connection is replaced by a new ServerConnection, so after loading
			// this property is never null.
			SideServerConnection = model.SideServerConnection ?? new ServerConnection();
		}

		public override ConfigAutoImport GetModel(ConfigAutoImport model)
		{
			model.AutoImportFolders = AutoImportFolders.GetModel().Select(x => x.Path).ToList();
			model.ArchiveDirectory = ArchiveDirectory.GetModel().Path;
			model.EnableArchive = EnableArchive;
			// The side tracker service is reset only when the switch, database name or connection
			// differs from the stored model. Equals here is the static object.Equals, so two null
			// connections count as equal.
			if (model.EnableImportFromSideTracker != EnableImportFromSideTracker || model.SideDatabaseName != SideDatabaseName || !Equals(model.SideServerConnection, SideServerConnection))
			{
				model.EnableImportFromSideTracker = EnableImportFromSideTracker;
				model.SideDatabaseName = SideDatabaseName;
				model.SideServerConnection = SideServerConnection;
				model.ResetSideTrackerService();
			}

			// This runs after the copy. Side import is saved as switched off whenever the name is
			// empty or whitespace or no connection is stored; for example, a name of "  " with the
			// box ticked saves EnableImportFromSideTracker as false.
			if (string.IsNullOrWhiteSpace(SideDatabaseName) || model.SideServerConnection == null)
				model.EnableImportFromSideTracker = false;

			return model;
		}

		private FoldersListViewModel _autoImportFolders;
		public FoldersListViewModel AutoImportFolders
		{
			get { return _autoImportFolders; }
			set { _autoImportFolders = value; RaisePropertyChanged("AutoImportFolders"); }
		}

		private FolderViewModel _archiveDirectory;
		public FolderViewModel ArchiveDirectory
		{
			get { return _archiveDirectory; }
			set { _archiveDirectory = value; RaisePropertyChanged("ArchiveDirectory"); }
		}

		private bool _enableArchive;
		public bool EnableArchive
		{
			get { return _enableArchive; }
			set { _enableArchive = value; RaisePropertyChanged("EnableArchive"); }
		}

		private bool _enableImportFromSideTracker;
		public bool EnableImportFromSideTracker
		{
			get { return _enableImportFromSideTracker; }
			set { _enableImportFromSideTracker = value; RaisePropertyChanged("EnableImportFromSideTracker"); }
		}

		private string _sideDatabaseName;
		public string SideDatabaseName
		{
			get { return _sideDatabaseName; }
			set { _sideDatabaseName = value; RaisePropertyChanged("SideDatabaseName"); }
		}

		/// <summary>
		/// This is a plain field, so assigning it, as ChangeSideDatabase does, raises no
		/// property-change notification.
		/// </summary>
		public ServerConnection SideServerConnection;

		/// <summary>
		/// A new RelayCommand is built on every read, and its can-execute check is
		/// CanChangeSideDatabase.
		/// </summary>
		public ICommand ChangeSideDatabaseCommand => new RelayCommand(ChangeSideDatabase, CanChangeSideDatabase);
		private void ChangeSideDatabase()
		{
			DatabaseDialogResult databaseDialogResult = null;
			// The loop body runs exactly once. A null dialog result leaves both the database name
			// and the connection as they were.
			do
			{
				databaseDialogResult = Workflow.Get<IDatabaseDialogService>().ShowDialog(SideServerConnection, DatabaseTypes.HM1 | DatabaseTypes.HM2 | DatabaseTypes.PT4, SideDatabaseName);
				if (databaseDialogResult != null)
				{
					SideDatabaseName = databaseDialogResult.DatabaseName;
					SideServerConnection = databaseDialogResult.ServerConnection;
					break;
				}
			} while (false);
		}

		private bool CanChangeSideDatabase()
		{
			return EnableImportFromSideTracker;
		}
	}
}
