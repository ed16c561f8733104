using System.Collections.Generic;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    /// <summary>A list of hands the replayer opened from it can step through: all its hands, and those already loaded.</summary>
    public interface IReplayerHandListProvider
    {
        /// <summary>
        /// Ids of every hand the replayer can step to from the hand given.
        /// </summary>
        List<HandIdViewProps> GetReplayerHandList(Hand hand);

        /// <summary>
        /// Hands already loaded, which the replayer opens with.
        /// </summary>
        List<HandViewProps> GetReplayerInitialHands(Hand hand);
    }
}
