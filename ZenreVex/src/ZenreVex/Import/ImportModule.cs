using Common;
using Common.CompositeEvents;
using ZenreVex.Common;
using ZenreVex.Database.Providers;

namespace ZenreVex.Import
{
    /// <summary>
    /// The import's part of the start: the providers of the last hands (of a player, on a table), of the hands and
    /// tournament summaries not built yet, the tournament summaries, the saving of hands to files
    /// and the state of the manual import (which the menus and dialogs read); the auto import, which runs from the
    /// main window's load (off the UI thread, as it must) to the closing.
    /// </summary>
    public class ImportModule
    {
        public void Initialize()
        {
            // All are registered before ApplicationLoaded starts the worker, so the providers'
            // constructors subscribe to HandAutoImported before the first auto-imported hand.
            Workflow.RegisterInstance<ILastHandsProvider>(new LastHandsProvider());
            Workflow.RegisterInstance<IHandsOnTableProvider>(new HandsOnTableProvider());
            Workflow.RegisterInstance<IUnbuiltHandsProvider>(new UnbuiltHandsProvider());
            Workflow.RegisterInstance(new UnbuiltTournamentSummariesProvider());
            Workflow.RegisterInstance(new TournamentSummaryRepository());
            Workflow.RegisterInstance(new HandsSaveService());
            Workflow.RegisterInstance(new ImportStateProvider());
            Workflow.RegisterInstance(new AutoImportWorker());
            // Start runs on every ApplicationLoaded; Stop runs on ApplicationClosing.
            Workflow.EventAggregator.GetEvent<ApplicationLoaded>().Subscribe(x => AutoImportWorker.Instance.Start());
            Workflow.EventAggregator.GetEvent<ApplicationClosing>().Subscribe(x => AutoImportWorker.Instance.Stop());
        }
    }
}
