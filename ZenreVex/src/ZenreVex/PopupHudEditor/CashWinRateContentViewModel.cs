/*
 * Text cell view model for the cash win rate stat. It only adds a fixed display label through
 * ToString and keeps all other behavior from TextCellContentViewModel.
 */
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Properties;

namespace ZenreVex.PopupHudEditor
{
    public class CashWinRateContentViewModel : TextCellContentViewModel
    {
        public CashWinRateContentViewModel(CashWinRateCellContent model, Common.UndoRedo.Zenmenia.UndoRedoManager undoRedoManager, object parent, bool setModel = true)
            : base(model, undoRedoManager, parent, setModel)
        {

        }

        public override string ToString()
        {
            return "Cash WinRate";
        }
    }
}
