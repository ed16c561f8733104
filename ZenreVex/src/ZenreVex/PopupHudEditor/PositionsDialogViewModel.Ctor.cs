/*
 * Builds the positions dialog with check-all and uncheck-all commands, and a handler that runs on
 * every property change.
 */
using Common;
using ZenreVex.Poker;

namespace ZenreVex.PopupHudEditor
{
    public partial class PositionsDialogViewModel
    {
        public PositionsDialogViewModel() : this(0)
        {
        }

        public PositionsDialogViewModel(Positions model) : base(model)
        {
            CheckAllCommand = new RelayCommand(OnCheckAll);
            UncheckAllCommand = new RelayCommand(OnUncheckAll);
            PropertyChanged += OnSomePositionChanged;
            // Called once by hand with a null property name, so the handler runs before any real
            // change.
            OnSomePositionChanged(this, new System.ComponentModel.PropertyChangedEventArgs(null));
        }
    }
}
