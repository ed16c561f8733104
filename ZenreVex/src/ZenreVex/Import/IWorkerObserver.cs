/*
 * Lifecycle callbacks for a worker: preview and actual start and stop, then completion.
 */
namespace ZenreVex.Import
{
    public interface IWorkerObserver
    {
        void OnPreviewStarted();

        void OnStarted();

        void OnPreviewStopped();
        void OnStopped();

        void OnCompleted();
    }
}
