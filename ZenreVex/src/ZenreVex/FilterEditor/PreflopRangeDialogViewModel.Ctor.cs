namespace ZenreVex.FilterEditor
{
    public partial class PreflopRangeDialogViewModel
    {
        /// <summary>The 169 cells of a preflop range (model[cell number] tells whether the cell is in it).</summary>
        public PreflopRangeDialogViewModel(bool[] model, object parent = null)
            : base(model, false, parent)
        {
            // The commands are created before SetModel. A null model gives 169 unselected cells.
            InitializeCommands();
            SetModel(model ?? new bool[169]);
        }
    }
}
