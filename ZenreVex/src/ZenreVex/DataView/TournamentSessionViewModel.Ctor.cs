/*
 * Builds the view model of one tournament session and wires its refresh command before Init fills
 * it; disposing it stops any hands loading.
 */
using System;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    public partial class TournamentSessionViewModel : ISessionViewModel, IDisposable
    {
        public TournamentSessionViewModel(TournamentSession session, PlayerStatisticsData psd, IPlayersProvider provider)
        {
            RefreshCommand = new RelayCommand(RefreshAsync, CanRefresh);
            Init(session, psd, provider);
        }

        /// <summary>Stops the loading of the selected tournament's hands.</summary>
        public void Dispose()
        {
            // Hands may be null, and then there is nothing to stop.
            Hands?.StopLoading();
        }
    }
}
