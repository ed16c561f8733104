using System.Collections.Generic;
using ZenreVex.Common.SearchDialog;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.Common
{
    public partial class RootFolder
    {
        /// <summary>The root of a tree kept in the folder of that name (under Directories.Root): its changes go
        /// through the undo manager and to the observer; its search box searches the whole tree.</summary>
        public RootFolder(string folderName, UndoRedoManager undoRedoManager, ITreeObserver observer)
            : base(folderName, null, undoRedoManager, observer)
        {
            // InitCommands binds this manager's Undo and Redo, so it must be set before that call.
            UndoRedoManager = undoRedoManager;
            Observer = observer;
            selectedItems = new List<ITreeItem>();
            // The root is both the items provider and the folder that gets hit marks. A search
            // keeps at most 300 hits.
            SearchBox = new SearchBoxViewModel(new SearchController(this, new SearchHitPolicyWordByWord(), this, 300));
            // Must stay last: the commands read UndoRedoManager and SearchBox.
            InitCommands();
        }
    }
}
