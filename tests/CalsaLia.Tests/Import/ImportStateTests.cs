using Common;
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
            Workflow.RegisterInstance(new ImportStateProvider()); // as ImportModule does
            var menu = new NavigationMenuViewModel("Reports");

            Workflow.EventAggregator.GetEvent<ManualImportStarted>().Publish(null);
            Assert.False(menu.OpenReportsCommand.CanExecute(null));
            Assert.False(menu.OpenSessionsCommand.CanExecute(null));

            Workflow.EventAggregator.GetEvent<ManualImportStopped>().Publish(null);
            Assert.True(menu.OpenReportsCommand.CanExecute(null));
            Assert.True(menu.OpenSessionsCommand.CanExecute(null));
        }
    }
}
