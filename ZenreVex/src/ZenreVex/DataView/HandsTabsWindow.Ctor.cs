namespace ZenreVex.DataView
{
    public partial class HandsTabsWindow
    {
        /// <summary>The hands of a report's row (its data context, a HandsTabsViewModel); closing it stops their loading.</summary>
        public HandsTabsWindow()
        {
            InitializeComponent();
            // A null data context, or one of another type, is skipped without error.
            Closed += (s, e) => (DataContext as HandsTabsViewModel)?.StopLoading();
        }
    }
}
