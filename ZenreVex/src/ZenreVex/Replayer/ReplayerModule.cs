using Common;

namespace ZenreVex.Replayer
{
    /// <summary>The replayer's part of the start: the service that shows a hand's history in its window.</summary>
    public class ReplayerModule
    {
        /// <summary>
        /// Registers one ShowHandHistoryService instance, which every resolver of
        /// IShowHandHistoryService shares.
        /// </summary>
        public void Initialize()
        {
            Workflow.RegisterInstance<IShowHandHistoryService>(new ShowHandHistoryService());
        }
    }
}
