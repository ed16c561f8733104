/*
 * Gives a HandsContainer model the shared filter behaviour (load, save, drop and refresh of its
 * filter) and adds nothing of its own.
 */
using System.Windows;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using Common;

namespace ZenreVex.PopupHudEditor
{
    public class HandsContainerViewModel : FilterContainerViewModel<HandsContainer>
    {
        public HandsContainerViewModel(HandsContainer model, UndoRedoManager undoRedoManager, object parent = null) :
            base(model, undoRedoManager, parent)
        {
        }
    }
}
