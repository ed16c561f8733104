/*
 * Describes one replayer state step. A change that is not forward and actually differs counts as a
 * step back.
 */
namespace ZenreVex.Replayer
{
    public partial class ReplayerHandStateChangedEventArgs
    {
        public ReplayerHandState NewState;
        public ReplayerHandState OldState;
        public bool ChangedToNextState;
        public bool ChangedToPreviousState => !ChangedToNextState && NewState != OldState;
    }
}
