using Common;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    public partial class FilterEditorViewModel
    {
        /// <summary>
        /// The filters editor opened at the filter given, its filters tree collapsed as it was last left.
        /// </summary>
        public FilterEditorViewModel(Filter entity)
            : base(entity, x => new FilterViewModel(x))
        {
            // Reads the state that SwitchIsCollapsedFilters saves, so the tree reopens collapsed
            // or expanded as it was last left.
            _isFiltersPanelCollapsed = ConfigFilterEditorWindow.I.IsFitersTreeCollapsed;
            SwitchIsCollapsedFiltersCommand = new RelayCommand(SwitchIsCollapsedFilters);
        }
    }
}
