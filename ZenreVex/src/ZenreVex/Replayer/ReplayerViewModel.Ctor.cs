using System.Linq;
using Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Model;

namespace ZenreVex.Replayer
{
	public partial class ReplayerViewModel
	{
		/// <summary>
		/// The replayer of the hand given: its navigation (with the hand list's when the options show it), the cards
		/// shown as last set, the room's table profile (among the profiles to switch to), and the hands of the list it came from.
		/// </summary>
		public ReplayerViewModel(ReplayerViewProps props)
		{
			// Props are validated before any of them is read.
			props.Validate();
			_viewProps = props;
			ShowNavigation = props.Options?.ShowNavigation ?? true;
			ShowHandList = props.Options?.ShowHandList ?? false;
			Hands = props.Context?.Hands;
			_showHerosCards = ConfigReplayer.I.ShowHerosCards;
			_showOpponentsCards = ConfigReplayer.I.ShowOpponentsCards;
			SwitchProfileCommand = new RelayCommand<ReplayerProfile>(SwitchProfile, CanSwitchProfile);

			// The hand list gets hands only when it is shown; otherwise it starts empty.
			HandList = new ReplayerHandListViewModel(Workflow.Get<IMarkedHandsProvider>(), SetCurrentHand, ShowHandList ? Hands : null);
			if (ShowHandList && Hands != null)
				HandList.Hands = new ReplayerHandsCollection(Hands,
					props.Context.LoadedHands?.ToList(x => ReplayerHandListItemViewModel.FromHand(x.Hand, x.PlayerInFocus)));
			// Without the hand list, navigation gets no list to step through.
			Navigation = ShowHandList ? new ReplayerNavigationViewModel(HandList, HandList) : new ReplayerNavigationViewModel(null, null);

			AvailableProfiles = ReplayerProfileRepository.GetReplayerProfiles();
			// The table profile is chosen by the room of the current hand.
			CurrentReplayerProfile = ConfigReplayer.I.GetReplayerProfile(props.CurrentHand.Hand.Room);
			CurrentHand = GetHandViewModel(props.CurrentHand.Hand, props.CurrentHand.PlayerInFocus);

			// the hand replayed is the one selected in the list, the next and previous hands are counted from it
			var current = HandList.Hands.FirstOrDefault(x => x.Model.Hand == props.CurrentHand.Hand);
			// When the hand isn't in the list, nothing is selected.
			if (current != null)
				HandList.OnSelectedHandChanged(current);
		}
	}
}
