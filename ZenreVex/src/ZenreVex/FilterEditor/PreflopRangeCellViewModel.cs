/*
 * One cell of the 13 by 13 preflop grid. Its row and column fix its title through
 * PreflopDiagramHelper, and its IsSelected can be set directly or through SetIsSelected.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;

namespace ZenreVex.FilterEditor
{
    /// <summary>A cell of the preflop range dialog: a hand class (AKs, 77, T9o...) in or out of the range.</summary>
    public class PreflopRangeCellViewModel : ObservableObject, ISelectable
    {
        private bool isSelected;

        public PreflopRangeCellViewModel(int column, int row, bool isSelected)
        {
            Column = column;
            Row = row;
            this.isSelected = isSelected;
        }

        public int Column { get; }

        public int Row { get; }

        public string Title => PreflopDiagramHelper.ToPreflopCellAbbr(Row, Column);

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                // Every set raises PropertyChanged, even when the value stays the same.
                isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        public void SetIsSelected(bool value)
        {
            IsSelected = value;
        }
    }
}
