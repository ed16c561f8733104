/*
 * Backs the hand plot window. It exposes the current HandPlotInfo, the display Options and the
 * config view model as properties that raise change notifications, and offers next-hand and
 * previous-hand commands. Each command's can-execute check comes straight from the navigation
 * provider. When a command runs, the provider call is done on a worker thread through Task.Run.
 * The returned hand is then turned into a HandPlotInfo, using the stats provider, after the await.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ZenreVex.DataView
{
    public partial class HandPlotWindowViewModel : ObservableObject
    {
        private readonly IHandPlotNavigationProvider _navigationProvider;
        private readonly IHandNotesProvider _handNotesProvider;
        private readonly IBaseStatsProvider _statsProvider;
        private ConfigHandPlotViewModel _configHandPlot;
        private HandPlotOptions _options;
        private HandPlotInfo _handPlotInfo;

        public ConfigHandPlotViewModel ConfigHandPlot
        {
            get { return _configHandPlot; }
            set
            {
                _configHandPlot = value;
                RaisePropertyChanged("ConfigHandPlot");
            }
        }

        private void OnOptionsChanged()
        {
            // Options are rebuilt from the config's model and assigned through the property, so
            // bindings receive a change notification.
            Options = ConfigHandPlot.GetModel().ToHandPlotOptions();
        }

        public HandPlotOptions Options
        {
            get { return _options; }
            set
            {
                _options = value;
                RaisePropertyChanged("Options");
            }
        }

        public ICommand NextHandCommand
        {
            // A new RelayCommand is built on every read. Its can-execute delegate queries the
            // provider directly, so it reflects the cursor position at each check.
            get { return new RelayCommand(NextHand, _navigationProvider.HasNextHand); }
        }

        public ICommand PreviousHandCommand
        {
            get { return new RelayCommand(PreviousHand, _navigationProvider.HasPreviousHand); }
        }

        public HandPlotInfo HandPlotInfo
        {
            get { return _handPlotInfo; }
            set
            {
                _handPlotInfo = value;
                RaisePropertyChanged("HandPlotInfo");
            }
        }

        private async void PreviousHand()
        {
            // The provider may load the hand lazily, so the call runs off the calling thread.
            // After the await, execution resumes on the captured context, and the HandPlotInfo
            // assignment happens there.
            var hand = await Task.Run(() => _navigationProvider.PreviousHand());
            // A null hand leaves the current HandPlotInfo unchanged.
            if (hand != null)
                HandPlotInfo = HandPlotInfo.FromHand(hand, _statsProvider);
        }

        private async void NextHand()
        {
            // This mirrors PreviousHand, but moves the cursor forward.
            var hand = await Task.Run(() => _navigationProvider.NextHand());
            if (hand != null)
                HandPlotInfo = HandPlotInfo.FromHand(hand, _statsProvider);
        }
    }
}
