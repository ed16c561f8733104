using System;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    public partial class TestFilterViewModel
    {
        /// <summary>Tests a filter on the database's hands; the progress line is refreshed twice a second until the window closes.</summary>
        public TestFilterViewModel(Filter filter)
        {
            Filter = filter;
            Cases = new ObservableCollection<HandHitedTest>();
            Opportunities = new ObservableCollection<HandHitedTest>();

            // The timer ticks on the UI thread every 500 ms and sets ProgressDetails there.
            // OnParentWindowClosing stops it.
            _progressUpdateTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(500) };
            _progressUpdateTimer.Tick += _progressUpdateTimer_Tick;
            _progressUpdateTimer.Start();
        }
    }
}
