/*
 * Gets one call per imported summary and one when the whole import completes.
 */
namespace ZenreVex.Import
{
    public interface ITournamentSummariesImportObserver
    {
        void OnSummaryImported();
        void OnSummariesImportCompleted();
    }
}
