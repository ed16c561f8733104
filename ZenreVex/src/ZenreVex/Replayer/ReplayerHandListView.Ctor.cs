using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;

namespace ZenreVex.Replayer
{
    public partial class ReplayerHandListView
    {
        /// <summary>
        /// The replayer's hand list: its first hands are loaded as it is shown, the next as it scrolls; the hand selected
        /// (the one replayed, at the start too) is scrolled to the middle of the list.
        /// </summary>
        public ReplayerHandListView()
        {
            InitializeComponent();
            Loaded += OnLoaded;
            ListView.SelectionChanged += OnSelectedItemLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // ItemsSource is cast with "as", so a source that lacks these interfaces passes null
            // here and its OnLoaded is not called.
            ScrollingObserverHelper.SetVerticalScrollingObserver(ListView, ListView.ItemsSource as IVerticalScrollingObserver);
            (ListView.ItemsSource as ILoadedObserver)?.OnLoaded();
        }
    }
}
