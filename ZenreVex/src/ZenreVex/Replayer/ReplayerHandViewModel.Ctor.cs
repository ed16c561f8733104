using ZenreVex.Config;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Replayer
{
    public partial class ReplayerHandViewModel
    {
        /// <summary>
        /// A hand in the replayer: its steps (ReplayHandStatesHelper), the theme chosen for its room, shown at its
        /// first step; the player named sits on the room's preferred seat.
        /// </summary>
        public ReplayerHandViewModel(Hand hand, string nicknameOnPrefferedSeat, bool isMini)
        {
            _hand = hand;
            _nicknameOnPrefferedSeat = nicknameOnPrefferedSeat;
            _isMini = isMini;
            // TableSize and the profile must be set before SetHandState, which builds the seats
            // and chips from them.
            TableSize = hand.TableSize;
            ReplayerProfile = ConfigReplayer.I.GetReplayerProfile(hand.Room);
            HandStates = ReplayHandStatesHelper.GetStates(hand, nicknameOnPrefferedSeat);
            // Set before the first SetHandState, which reads HandStates[CurrentHandStateIndex].
            // The hand must produce at least one state.
            CurrentHandStateIndex = 0;
            // Seats is still null here, so this call creates the seat view models.
            SetHandState(HandStates[0], false);
        }
    }
}
