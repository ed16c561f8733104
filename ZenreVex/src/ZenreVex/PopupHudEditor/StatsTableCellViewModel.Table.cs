namespace ZenreVex.PopupHudEditor
{
    public partial class StatsTableCellViewModel
    {
        private bool _isUnderDropZone;

        /// <summary>A cell merged over several columns or rows, shown to every player.</summary>
        public bool IsMergedCell => IsWide() && !ShowOnlyOnHero;

        /// <summary>A cell merged over several columns or rows, shown only on the hero.</summary>
        public bool IsMergedHeroCell => IsWide() && ShowOnlyOnHero;

        /// <summary>A cell with nothing in it: no content or an empty text.</summary>
        public bool IsDefault => IsEmpty();

        /// <summary>Whether the cell lies within its table's columns and rows (a cell past them is kept but not shown).</summary>
        public bool IsVisible => ParentTable == null || (Column < ParentTable.ColumnsCount && Row < ParentTable.RowsCount);

        /// <summary>The cell is under a postflop diagram being dragged over the table (where it would be dropped).</summary>
        public bool IsUnderDropZone
        {
            get { return _isUnderDropZone; }
            set
            {
                // The change event is raised on every set, even when the value does not change, so
                // bindings refresh on each drag-over pass.
                _isUnderDropZone = value;
                RaisePropertyChanged("IsUnderDropZone");
            }
        }

        /// <summary>Forgets the size the view reported, so that the next layout measures the cell again.</summary>
        public void SetDefaultActualSize()
        {
            ActualWidth = 0;
            ActualHeight = 0;
        }
    }
}
