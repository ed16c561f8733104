using System;
using System.Linq;
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.Common
{
    public partial class MultiEntityListViewModel<T, TViewModel>
    {
        /// <summary>The entities of T's repository, each through its view model (made by the constructor given, else
        /// by TViewModel's own); an entity created elsewhere is added, one saved elsewhere is shown anew.</summary>
        public MultiEntityListViewModel(UndoRedoManager undoRedoManager, Func<T, TViewModel> createViewModelConstructor)
            : base(Workflow.Get<Repository<T>>().ListObjects.ToList(), undoRedoManager, createViewModelConstructor)
        {
            this.undoRedoManager = UndoRedoManager;
            // These subscriptions keep the list in step with entities created or saved elsewhere.
            // OnCreated and OnSaved skip the list's own adds and saves.
            Workflow.EventAggregator.GetEvent<MultiEntityCreated<T>>().Subscribe(OnCreated);
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<T>>().Subscribe(OnSaved);
        }
    }
}
