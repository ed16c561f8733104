/*
 * Adds player-cache save notifications and per-hand error reports to the per-hand item callbacks.
 */
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    public interface IBuildStatsWorkerObserver : IEnumerationWorkerObserver<Hand>
    {
        void OnPreviewSavePlayersCache();
        void OnPlayersCacheSaved();
        void OnErrorInHand(Hand hand);
    }
}
