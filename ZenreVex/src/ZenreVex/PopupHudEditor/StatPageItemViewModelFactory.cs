/*
 * Extension that wraps a StatPageItem in a view model chosen by its content type. Stats tables and
 * preflop diagrams get their own view model types, with the inner content view model given a null
 * parent. Any other content gets a view model from EditorFactory that receives the given parent.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public static class StatPageItemViewModelFactory
    {
        public static StatPageItemViewModel GetViewModel(this StatPageItem statPageItem, UndoRedoManager undoRedoManager, object parent)
        {
            if (statPageItem.Content is StatsTable)
                return new StatsTablePageItemViewModel(statPageItem, new StatsTableViewModel(statPageItem.Content.Cast<StatsTable>(), undoRedoManager, null), undoRedoManager, parent);
            if (statPageItem.Content is PreflopDiagramOptions)
                return new PreflopDiagramPageItemViewModel(statPageItem, new PreflopDiagramViewModel(statPageItem.Content.Cast<PreflopDiagramOptions>(), undoRedoManager, null), undoRedoManager, parent);
            // Fallback for every other content type. It also runs when Content is null, since both
            // type checks then fail.
            return new StatPageItemViewModel(statPageItem, EditorFactory.GetViewModel<ProtoObject>(statPageItem.Content, undoRedoManager, parent), undoRedoManager, parent);
        }
    }
}
