using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;

namespace ZenreVex.Replayer
{
    public partial class ReplayerHandListView
    {
        /// <summary>The replayer's hand list: its first hands are loaded as it is shown, the next as it scrolls.</summary>
        public ReplayerHandListView()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            ScrollingObserverHelper.SetVerticalScrollingObserver(ListView, ListView.ItemsSource as IVerticalScrollingObserver);
            (ListView.ItemsSource as ILoadedObserver)?.OnLoaded();
        }
    }
}
