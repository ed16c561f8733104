/*
 * Drives the hand replayer: it holds the current hand's view model, the navigation and hand-list
 * view models, the window title and the card-visibility switches. Each hand's view model is cached
 * per Hand. Changes to settings or profile drop that cache entry and rebuild the hand, so the new
 * options take effect. Setting CurrentHand is the single path by which a hand reaches the screen.
 * It rewires navigation, notifies subscribers through CurrentHandChanged, rebuilds the title and
 * logs the hand history. Both card-visibility switches and the profile choice are written to
 * config at once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Common;
using ZenreVex.Database;
using ZenreVex.DataView;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Hud;
using ZenreVex.ParseAndProcess;
using Gurock.SmartInspect;
using ZenreVex.PopupHudEditor;

namespace ZenreVex.Replayer
{
	public partial class ReplayerViewModel : ObservableObject
	{
		public List<ReplayerProfile> AvailableProfiles { get; set; }

		public bool ShowNavigation { get; set; }

		public bool ShowHandList { get; set; }

		public event Action<ReplayerHandViewModel> CurrentHandChanged = _ => { };

		private readonly ReplayerViewProps _viewProps;

		public List<HandIdViewProps> Hands;

		/// <summary>
		/// One view model per Hand. An entry is reused until GetHandViewModelRecached removes it,
		/// so options baked into an old view model survive until then.
		/// </summary>
		private readonly Dictionary<Hand, ReplayerHandViewModel> _viewModels = new Dictionary<Hand, ReplayerHandViewModel>();

		public ReplayerNavigationViewModel Navigation
		{
			get { return _navigationViewModel; }
			set
			{
				_navigationViewModel = value;
				RaisePropertyChanged(nameof(Navigation));
			}
		}

		public ReplayerHandListViewModel HandList
		{
			get { return _handListViewModel; }
			set
			{
				_handListViewModel = value;
				RaisePropertyChanged(nameof(HandList));
			}
		}

		public ReplayerHandViewModel CurrentHand
		{
			get { return _currentHand; }
			set
			{
				// GetHandViewModel returns the cached instance, so selecting an already shown hand
				// stops here. Navigation is not rewired, no event is raised and the title is not
				// rebuilt.
				if (ReferenceEquals(_currentHand, value))
				{
					return;
				}

				_currentHand = value;

				// The new hand acts as both the observer and the state provider for navigation.
				Navigation?.OnHandNavigationObserverChanged(value)
					.OnHandNavigationStateProviderChanged(value);

				CurrentHandChanged(value);

				// The title joins the blinds with a slash, adds the straddle only when HasStraddle
				// is set, then adds the table name and the date. Each optional part is dropped
				// with its " - " separator when blank.
				Title = $"{value.Hand.SBAmount.RoundDeviation()}/{value.Hand.BBAmount.RoundDeviation()}" +
						$"{(value.Hand.HasStraddle ? "/" + value.Hand.Straddle.RoundDeviation() : "")}" +
						$"{(string.IsNullOrWhiteSpace(value.Hand.TableName) ? "" : " - " + value.Hand.TableName)}" +
						$" - {value.Hand.DatePlayed}";
				if (!string.IsNullOrWhiteSpace(value.NicknameOnPrefferedSeat))
					Title += " - " + value.NicknameOnPrefferedSeat;

				RaisePropertyChanged(nameof(CurrentHand));

				LogSessions.Replayer.LogMessage($"{nameof(CurrentHand)} changed. {nameof(CurrentHand)}=\n{CurrentHand?.Hand?.HH}");

				if (_currentHand == null)
					LogSessions.Replayer.LogError($"{nameof(CurrentHand)} becomes null");
			}
		}

		public bool ShowHerosCards
		{
			get { return _showHerosCards; }
			set
			{
				// The setting is saved to config before the hand is rebuilt. Because the rebuild
				// goes through the recache path, the new view model is created with the new
				// setting.
				if (_showHerosCards == value) return;

				_showHerosCards = value;
				ConfigReplayer.I.ShowHerosCards = value;
				ConfigReplayer.I.Save();

				UpdateCurrentHand();
				RaisePropertyChanged(nameof(ShowHerosCards));
			}
		}

		public bool ShowOpponentsCards
		{
			get { return _showOpponentsCards; }
			set
			{
				if (_showOpponentsCards == value) return;

				_showOpponentsCards = value;
				ConfigReplayer.I.ShowOpponentsCards = value;

				ConfigReplayer.I.Save();

				UpdateCurrentHand();
				RaisePropertyChanged(nameof(ShowOpponentsCards));
			}
		}

		private ReplayerNavigationViewModel _navigationViewModel;
		private ReplayerHandListViewModel _handListViewModel;
		private ReplayerHandViewModel _currentHand;
		private bool _showHerosCards;
		private bool _showOpponentsCards;

		public string Title
		{
			get { return _title; }
			set
			{
				_title = value;
				RaisePropertyChanged(nameof(Title));
			}
		}

		private string _title;

		public ReplayerProfile CurrentReplayerProfile { get; set; }

		public RelayCommand<ReplayerProfile> SwitchProfileCommand { get; set; }

		public ICommand SetHandCommand => new RelayCommand(SetHand);

		/// <summary>
		/// The dialog opens prefilled with the last previewed hand history. A blank answer is still
		/// stored, clearing the preview, and nothing else changes. If the text does not parse to a
		/// Hand, both the preview and the shown hand stay as they were.
		/// </summary>
		private void SetHand()
		{
			var hh = new DialogService().ShowDialog<string>(new HandHistoryDialogViewModel
			{
				HandHistory = ConfigPopupHudEditor.I.PreviewedHandHistory
			}, new OkCancelDialogView(new HandHistoryDialogView()));

			if (string.IsNullOrWhiteSpace(hh))
			{
				ConfigPopupHudEditor.I.PreviewedHandHistory = hh;
				ConfigPopupHudEditor.I.Save();
				return;
			}

			LogSessions.Replayer.LogMessage($"Switching to CUSTOM HH \n" + hh);

			var hand = Hand.FromHandHistory(hh);
			if (hand != null)
			{
				Hands = null;
				// A custom hand is built directly, without the cache, so it never shares a view
				// model with a listed hand.
				CurrentHand = new ReplayerHandViewModel(hand, hand.HeroPlayerByConfig?.Nickname, _viewProps.Options.IsMini);
				ConfigPopupHudEditor.I.PreviewedHandHistory = hh;
				ConfigPopupHudEditor.I.Save();
			}
		}

		private void SwitchProfile(ReplayerProfile profile)
		{
			if (profile == CurrentReplayerProfile)
			{
				return;
			}

			LogSessions.UserActions.LogMessage("Replayer: Switch profile. profile.RootDir = " + profile.RootDir);

			CurrentReplayerProfile = profile;

			// This needs CurrentHand to be set. The chosen profile is remembered per room of the
			// current hand, then that hand is rebuilt under the new profile.
			ConfigReplayer.I.ReplayersForRooms.AddOrSet(CurrentHand.Hand.Room, profile.RootDir);
			ConfigReplayer.I.Save();

			CurrentHand = GetHandViewModelRecached(CurrentHand.Hand, CurrentHand.NicknameOnPrefferedSeat);
		}

		public void OnReplayerClosed()
		{
			Navigation?.OnStop();
		}

		private void UpdateCurrentHand()
		{
			if (CurrentHand == null)
			{
				return;
			}

			// The rebuilt view model comes from the same Hand. Its HandStates are indexed with the
			// saved position, so the replay stays at the same step instead of restarting.
			var currentStateIndex = CurrentHand.CurrentHandStateIndex;
			// Playback is stopped before the swap so it does not keep advancing the old view
			// model.
			Navigation?.OnStop();

			CurrentHand = GetHandViewModelRecached(CurrentHand.Hand, CurrentHand.NicknameOnPrefferedSeat);

			CurrentHand.SetHandState(CurrentHand.HandStates[currentStateIndex], false);
			CurrentHand.OnReplayerSizeChanged();
		}

		private void SetCurrentHand(ReplayerHandListItem item)
		{
			// If the item has no focused player, a null nickname is passed.
			CurrentHand = GetHandViewModel(item.Hand, item.FocusedPlayer?.Nickname);
		}

		public ReplayerHandViewModel GetHandViewModelRecached(Hand hand, string playerOnPreferredSeat)
		{
			_viewModels.RemoveIfExists(hand);
			return GetHandViewModel(hand, playerOnPreferredSeat);
		}

		/// <summary>
		/// On a cache hit, playerOnPreferredSeat is ignored. The nickname only matters when the
		/// view model is first created.
		/// </summary>
		public ReplayerHandViewModel GetHandViewModel(Hand hand, string playerOnPreferredSeat)
		{
			if (_viewModels.ContainsKey(hand))
				return _viewModels[hand];

			var handVM = new ReplayerHandViewModel(hand, playerOnPreferredSeat, _viewProps.Options.IsMini);
			_viewModels.Add(hand, handVM);
			return _viewModels[hand];
		}

		private bool CanSwitchProfile(ReplayerProfile profile)
		{
			// This uses the same test as the early return in SwitchProfile, so the command is
			// disabled for the profile already in use.
			return profile != CurrentReplayerProfile;
		}
	}
}
