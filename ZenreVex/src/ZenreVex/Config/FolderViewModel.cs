/*
 * Lets the user build a list of folders and edit each entry through a directory chooser.
 * FoldersListViewModel adds a new FolderViewModel for each directory the user picks. Each
 * FolderViewModel mirrors one FolderModel path and can replace it through its own command.
 */
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using System.Windows.Input;

namespace ZenreVex.Config
{
	public class FoldersListViewModel : ZenreVex.Common.ListViewModel<FolderModel, FolderViewModel>
	{
		public FoldersListViewModel(System.Collections.Generic.List<FolderModel> model = null, ZenreVex.Common.UndoRedo.Zenmenia.UndoRedoManager undoRedoManager = null)
			: base(model, undoRedoManager)
		{
		}

		public override void OnAddNewItemExecute()
		{
			var result = Workflow.Get<IFileDialogs>().ChooseDirectory();
			// A null result adds nothing to the list.
			if (result == null)
				return;
			AddItem(new FolderViewModel(new FolderModel { Path = result }));
		}
	}

	public class FolderViewModel : ViewModelBase<FolderModel>
	{
		public FolderViewModel(FolderModel model, bool setModel = true, object parent = null) : base(model, setModel, parent)
		{
		}

		public override void SetModel(FolderModel model)
		{
			Path = model.Path;
		}

		public override FolderModel GetModel(FolderModel model)
		{
			model.Path = Path;
			return model;
		}

		private string _path;
		public string Path
		{
			get { return _path; }
			set { _path = value; RaisePropertyChanged("Path"); }
		}

		public ICommand ChangeCommand => new RelayCommand(Change);
		private void Change()
		{
			// The current path is passed to the chooser, and a null result keeps that path
			// unchanged.
			var result = Workflow.Get<IFileDialogs>().ChooseDirectory(Path);
			if (result == null)
				return;
			Path = result;
		}
	}
}
