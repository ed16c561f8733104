/*
 * System stat cell view model for effective stack size in big blinds. It adds only the fixed
 * display Name to SystemStatCellContentViewModel.
 */
using ZenreVex.Model;
using ZenreVex.Properties;

namespace ZenreVex.PopupHudEditor
{
    public class EffStacksizeCellContentViewModel : SystemStatCellContentViewModel
    {
        public EffStacksizeCellContentViewModel(EffStacksizeCellContent model, Common.UndoRedo.Zenmenia.UndoRedoManager undoRedoManager, object parent = null, bool setModel = true)
            : base(model, undoRedoManager, parent, setModel)
        {

        }

        public override string Name => "Effective stack size in bb";
    }
}
