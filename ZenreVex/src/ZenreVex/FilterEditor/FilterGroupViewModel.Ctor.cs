namespace ZenreVex.FilterEditor
{
    using Model;

    public partial class FilterGroupViewModel
    {
        /// <summary>The group's view, filled from the model (its filter, colour, abbreviation and weakness); each edit
        /// of them is saved.</summary>
        public FilterGroupViewModel(FilterGroup model)
            : base(model)
        {
            // Selecting the group does not save it, because model_PropertyChanged skips
            // IsSelected.
            PropertyChanged += model_PropertyChanged;
        }
    }
}
