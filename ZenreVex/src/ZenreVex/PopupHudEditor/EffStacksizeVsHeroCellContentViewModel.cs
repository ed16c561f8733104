/*
 * System stat cell view model for effective stack size measured against Hero's stack in big
 * blinds. It adds only a fixed display Name to its base.
 */
using ZenreVex.Model;
using ZenreVex.Properties;

namespace ZenreVex.PopupHudEditor
{
    public class EffStacksizeVsHeroCellContentViewModel : SystemStatCellContentViewModel
    {
        public EffStacksizeVsHeroCellContentViewModel(EffStacksizeVsHeroCellContent model, Common.UndoRedo.Zenmenia.UndoRedoManager undoRedoManager, object parent = null, bool setModel = true)
            : base(model, undoRedoManager, parent, setModel)
        {

        }

        public override string Name => "Effective stack size vs. Hero's stack in bb";
    }
}
