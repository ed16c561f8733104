namespace ZenreVex.Replayer
{
    public partial class ReplayerSeatViewModel
    {
        /// <summary>
        /// A seat of the replayed hand in its first state. Its place on the table (of tableSize seats) is set by
        /// Arrange once the replayer knows its size.
        /// </summary>
        public ReplayerSeatViewModel(ReplayerSeatState state, ReplayerProfile profile, int tableSize, ReplayerHandViewModel parent)
        {
            ReplayerProfile = profile;
            ParentHandViewModel = parent;
            // SetState runs after ReplayerProfile is set because changing ChipsAmount rebuilds
            // chip heaps from the profile's chips.
            SetState(state);
        }
    }
}
