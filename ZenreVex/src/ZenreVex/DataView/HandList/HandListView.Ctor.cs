using System.Windows;
using ZenreVex.Common;

namespace ZenreVex.DataView.HandList
{
    public partial class HandListView
    {
        /// <summary>A list of hands (its data context): the first of them are loaded as it is shown, the next as it scrolls.</summary>
        public HandListView()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        /// <summary>
        /// Only a data context that is an ILoadedObserver is told. Loaded can fire again when the
        /// view re-enters the tree, and the observer hears it each time.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            (DataContext as ILoadedObserver)?.OnLoaded();
        }
    }
}
