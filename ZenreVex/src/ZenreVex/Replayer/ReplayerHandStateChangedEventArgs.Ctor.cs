/*
 * Carries a change of a replayer hand's state: the old and new state, and whether the change
 * stepped to the next state.
 */
namespace ZenreVex.Replayer
{
    public partial class ReplayerHandStateChangedEventArgs
    {
        public ReplayerHandStateChangedEventArgs(ReplayerHandState oldState, ReplayerHandState newState, bool changedToNextState)
        {
            OldState = oldState;
            NewState = newState;
            ChangedToNextState = changedToNextState;
        }
    }
}
