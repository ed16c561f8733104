/*
 * Supplies the two factory overrides of ListViewModel for GameTypeOption models. One wraps a model
 * in a child view model, and the other produces the model for a newly added item.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    public class GameTypesListViewModel : ListViewModel<GameTypeOption, GameTypeOptionViewModel>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GameTypesListViewModel(List<GameTypeOption> model, UndoRedoManager undoRedoManager = null)
            : base(model, undoRedoManager)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override GameTypeOptionViewModel CreateViewModelInstance(GameTypeOption model)
        {
            // Each child view model gets this list as its parent.
            return new GameTypeOptionViewModel(model, parent: this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override GameTypeOption CreateNewItemModel()
        {
            // New items come from the shared ConfigGameTypes singleton rather than from a plain
            // constructor.
            return ConfigGameTypes.I.NewGameTypeOptionUniqueId();
        }
    }
}
