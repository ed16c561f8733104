using Common;
using Microsoft.Practices.Prism.Events;
using Xunit;
using ZenreVex.Common;
using ZenreVex.Import;

namespace CalsaLia.Tests.Import
{
    public class ImportStateTests
    {
        // The navigation menu's reports and sessions are not opened while a manual import runs: the import's start and
        // stop (ImportViewModel's ManualImportStarted and ManualImportStopped) reach the ImportStateProvider it reads.
        [Fact]
        public void ReportsAndSessionsWaitForTheManualImport()
        {
            // an event aggregator of its own (CommonModule's way of setting it registers WPF dialogs, which Mono lacks),
            // away from the subscribers that earlier tests left (the players' repository of a database dropped since)
            var aggregator = typeof(Workflow).GetProperty(nameof(Workflow.EventAggregator));
            // Kept so later tests get the shared aggregator back.
            var previous = Workflow.EventAggregator;
            aggregator.SetValue(null, new EventAggregator());
            try
            {
                // Registered before the menu is made.
                Workflow.RegisterInstance(new ImportStateProvider()); // as ImportModule does
                var menu = new NavigationMenuViewModel("Reports");

                // The payload is null: only the publishing counts.
                Workflow.EventAggregator.GetEvent<ManualImportStarted>().Publish(null);
                // While a manual import runs, neither command can execute.
                Assert.False(menu.OpenReportsCommand.CanExecute(null));
                Assert.False(menu.OpenSessionsCommand.CanExecute(null));

                // The stop makes both commands executable again.
                Workflow.EventAggregator.GetEvent<ManualImportStopped>().Publish(null);
                Assert.True(menu.OpenReportsCommand.CanExecute(null));
                Assert.True(menu.OpenSessionsCommand.CanExecute(null));
            }
            finally
            {
                aggregator.SetValue(null, previous);
            }
        }
    }
}
