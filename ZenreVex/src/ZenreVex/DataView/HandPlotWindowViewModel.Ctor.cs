using ZenreVex.Database;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    public partial class HandPlotWindowViewModel
    {
        /// <summary>
        /// The hand plot window: the plot of the hand (its players' base stats from the stats provider), the hands
        /// before and after it through the navigation provider, and the hand plot options, which follow the
        /// config's as it is changed in the window.
        /// </summary>
        public HandPlotWindowViewModel(Hand hand, IHandPlotNavigationProvider navigationProvider, IHandNotesProvider handNotesProvider,
            IBaseStatsProvider statsProvider, HandPlotOptions options)
        {
            _navigationProvider = navigationProvider;
            _handNotesProvider = handNotesProvider;
            _statsProvider = statsProvider;
            Options = options;
            // Each config change rebuilds Options from this config, replacing the options passed
            // in.
            ConfigHandPlot = new ConfigHandPlotViewModel(ZenreVex.DataView.ConfigHandPlot.I);
            ConfigHandPlot.Changed += OnOptionsChanged;
            // Player stats come from the provider now, when the plot info is built.
            HandPlotInfo = HandPlotInfo.FromHand(hand, statsProvider);
        }
    }
}
