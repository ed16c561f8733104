using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.Common
{
    public partial class MultiEntityRootFolder<T>
    {
        /// <summary>The tree of the entities of type T saved under the relative folder given: the entity of the item
        /// selected is its SelectedEntity, and an entity saved under a new name is renamed in it.</summary>
        public MultiEntityRootFolder(string relativeDir, UndoRedoManager undoRedoManager, ITreeObserver observer)
            : base(relativeDir, undoRedoManager, observer)
        {
            Observer = observer;
            InitializeCommands();
            // Tree selection feeds SelectedEntity, and saved events keep item names in step with
            // entity names.
            SelectedItemChanged += OnSelectionChangedExecute;
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<T>>().Subscribe(EntityOnNameChanged);
        }
    }
}
