/*
 * Turns a Hand into a list-item view model, focusing on the first player nickname the players
 * provider returns for that hand. The marked flag is read once, at conversion time.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;
using ZenreVex.Replayer.Helpers;


namespace ZenreVex.Replayer
{
    public class ReplayerHandListItemConverter : IConverter<Hand, ReplayerHandListItemViewModel>
    {
        private readonly IPlayersProvider _playersProvider;
        private readonly IMarkedHandsProvider _markedHandsProvider;

        public ReplayerHandListItemViewModel Convert(Hand hand)
        {
            var model = ReplayerHandListItemHelper.Convert(hand, _playersProvider.GetFirstPlayerNickname(hand));
            var viewModel = new ReplayerHandListItemViewModel(model, _markedHandsProvider.IsHandMarked(hand));
            return viewModel;
        }
    }
}
