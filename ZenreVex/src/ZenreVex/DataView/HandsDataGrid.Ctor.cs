using System.Windows.Data;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public partial class HandsDataGrid
    {
        /// <summary>The hands of a tab: the first of them are loaded as the tab's hands are set, the next as it scrolls.</summary>
        public HandsDataGrid()
        {
            InitializeComponent();
            // TargetUpdated fires when the items source binding delivers a value, so the first
            // hands load as soon as the tab's hands are set.
            RootDataGrid.TargetUpdated += LoadFirstHands;
        }

        /// <summary>
        /// Sources that do not implement ILoadedObserver are left alone.
        /// </summary>
        private void LoadFirstHands(object sender, DataTransferEventArgs e)
        {
            (RootDataGrid.ItemsSource as ILoadedObserver)?.OnLoaded();
        }
    }
}
