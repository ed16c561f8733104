using Common;
using ZenreVex.Common;
using ZenreVex.Database.Providers;

namespace ZenreVex.Import
{
    /// <summary>
    /// The import's part of the start: the providers of the last hands (of a player, on a table), of the hands and
    /// tournament summaries not built yet, the tournament summaries and the saving of hands to files.
    /// </summary>
    public class ImportModule
    {
        public void Initialize()
        {
            Workflow.RegisterInstance<ILastHandsProvider>(new LastHandsProvider());
            Workflow.RegisterInstance<IHandsOnTableProvider>(new HandsOnTableProvider());
            Workflow.RegisterInstance<IUnbuiltHandsProvider>(new UnbuiltHandsProvider());
            Workflow.RegisterInstance(new UnbuiltTournamentSummariesProvider());
            Workflow.RegisterInstance(new TournamentSummaryRepository());
            Workflow.RegisterInstance(new HandsSaveService());
        }
    }
}
