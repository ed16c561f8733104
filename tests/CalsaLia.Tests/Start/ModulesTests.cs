using System;
using System.Linq;
using Common;
using Xunit;
using ZenreVex.Common;
using ZenreVex.Model;

namespace CalsaLia.Tests.Start
{
    [Collection("Settings")] // tests that set the settings directory run one at a time
    public class ModulesTests
    {
        // ModelModule.LoadMultiEntitiesTree's tree of expression stats and its sync manager, which the Factory<T> it
        // registers tells of each entity created (saving the entity and the tree's own load need WPF types under Mono)
        [Fact]
        public void AnEntityCreatedOrClonedIsAddedToItsTreeAndRemovedWhenDeleted()
        {
            var syncManager = new TreesSyncManager<ExpressionStat>();
            var tree = new MultiEntityRootFolder<ExpressionStat>(PathsProvider.GetRelativeDir<ExpressionStat>(), new ZenreVex.Common.UndoRedo.Zenmenia.UndoRedoManager(),
                new TreeItemObserverProxy(syncManager, new TreesFilesSyncManager<ExpressionStat>()));
            // The tree must be added to the sync manager before the events are published, or no
            // tree hears of the entities. Closing it later takes it off again.
            syncManager.Add(tree);
            var created = new ExpressionStat { Id = 1, Name = "VPIP-PFR gap" };
            var clone = new ExpressionStat { Id = 2, Name = "VPIP-PFR gap (2)" };

            // These are the events the registered Factory<T> raises when it creates, clones and
            // deletes an entity. Publishing them here stands in for the factory's calls.
            Workflow.EventAggregator.GetEvent<MultiEntityCreated<ExpressionStat>>().Publish(created);
            Workflow.EventAggregator.GetEvent<MultiEntityCloned<ExpressionStat>>().Publish(new MultiEntityClonedEventArgs<ExpressionStat>(created, clone));
            // The children come back in no asserted order, so the entities are sorted by Id
            // (created 1, clone 2) before comparing.
            Assert.Equal(new[] { created, clone }, tree.GetAllChildren().OfType<MultiEntityTreeItem<ExpressionStat>>().Select(x => x.Entity).OrderBy(x => x.Id));

            Workflow.EventAggregator.GetEvent<MultiEntityDeleted<ExpressionStat>>().Publish(created);
            Assert.Equal(new[] { clone }, tree.GetAllChildren().OfType<MultiEntityTreeItem<ExpressionStat>>().Select(x => x.Entity));
            // Workflow.EventAggregator is static and outlives this test. Closing takes the tree
            // off the sync manager, so a later test's events reach no tree left from here.
            tree.OnParentWindowClosing();
            Assert.Empty(syncManager.Trees);
        }

        // a click on an entity of an editor's tree (RootFolder.OnSelectionInitiated) makes it the tree's SelectedEntity,
        // which the editor opens (MultiEntityEditorViewModel, RangeResearchWindowViewModel)
        [Fact]
        public void TheEntityClickedInATreeIsItsSelectedEntity()
        {
            var tree = new MultiEntityRootFolder<ExpressionStat>(PathsProvider.GetRelativeDir<ExpressionStat>(), new ZenreVex.Common.UndoRedo.Zenmenia.UndoRedoManager(),
                new TreeItemObserverProxy());
            var stat = new ExpressionStat { Id = 3, Name = "3bet minus 4bet" };
            var item = new MultiEntityTreeItem<ExpressionStat>(stat, tree, tree.UndoRedoManager);
            tree.AddItem(item, false);
            ExpressionStat opened = null;
            // This subscribes before the click so the event raised by OnSelectionInitiated is
            // caught.
            tree.SelectedEntityChanged += x => opened = x;

            tree.OnSelectionInitiated(new SelectionInitiatedArgs(item));

            Assert.Same(stat, tree.SelectedEntity);
            Assert.Same(stat, opened);
        }

        // the services that the modules' users take from Workflow.Get (DatabaseModule, HudModule and the WPF ones aside)
        [Fact]
        public void TheModulesRegisterTheServicesTheirUsersGet()
        {
            // ImportModule's auto import worker reads ConfigAutoImport, whose defaults name the Windows system drive,
            // which Mono has not: saved first
            SingleFileObject.Directory = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "CalsaLia.Tests", "Config");
            // An empty folder list, saved before ImportModule.Initialize, replaces the defaults
            // the auto import worker would otherwise read.
            new ZenreVex.Config.ConfigAutoImport { AutoImportFolders = new System.Collections.Generic.List<string>() }.Save();
            new ZenreVex.DataView.DataViewModule().Initialize();
            new ZenreVex.RangeResearch.RangeResearchModule().Init();
            new ZenreVex.Import.ImportModule().Initialize();

            Assert.NotNull(Workflow.Get<ZenreVex.DataView.IUncheckedHandsService>());
            Assert.NotNull(Workflow.Get<ZenreVex.DataView.Reports.ReportFilterFileInfoRepository>());
            Assert.NotNull(Workflow.Get<ZenreVex.RangeResearch.IRangeResearchDbService>());
            Assert.NotNull(Workflow.Get<ZenreVex.Import.ILastHandsProvider>());
            Assert.NotNull(Workflow.Get<ZenreVex.Import.IHandsOnTableProvider>());
            Assert.NotNull(Workflow.Get<ZenreVex.Import.IUnbuiltHandsProvider>());
            // GetOrThrow fails the test outright if the state provider is not registered. A fresh
            // provider has no manual import running.
            Assert.False(Workflow.GetOrThrow<ZenreVex.Import.ImportStateProvider>().IsManualImportRunning);
        }
    }
}
