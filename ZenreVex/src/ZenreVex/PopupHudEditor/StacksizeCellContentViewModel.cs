/*
 * System stat cell view model for stack size in big blinds. It adds only a fixed display Name to
 * its base.
 */
using ZenreVex.Model;
using ZenreVex.Properties;

namespace ZenreVex.PopupHudEditor
{
    public class StacksizeCellContentViewModel : SystemStatCellContentViewModel
    {
        public StacksizeCellContentViewModel(StacksizeCellContent model, Common.UndoRedo.Zenmenia.UndoRedoManager undoRedoManager, object parent = null, bool setModel = true)
            : base(model, undoRedoManager, parent, setModel)
        {

        }

        public override string Name => "Stack size in bb";
    }
}
