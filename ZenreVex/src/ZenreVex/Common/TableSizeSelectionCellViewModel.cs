/*
 * Bindable state for one cell of a table size selector: its row, its column and whether it is
 * selected.
 */
using Common;
using System.Windows.Input;

namespace ZenreVex.Common
{
    public class TableSizeSelectionCellViewModel : ObservableObject
    {
        private int _row;
        /// <summary>
        /// Each setter raises a change notification, even when the value is unchanged.
        /// </summary>
        public int Row
        {
            get { return _row; }
            set { _row = value; RaisePropertyChanged(() => Row); }
        }

        private int _column;
        public int Column
        {
            get { return _column; }
            set { _column = value; RaisePropertyChanged(() => Column); }
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; RaisePropertyChanged(() => IsSelected); }
        }

        public ICommand SelectCell { get; set; }

        private void SelectCellAction()
        {
            IsSelected = true;
        }
    }
}
