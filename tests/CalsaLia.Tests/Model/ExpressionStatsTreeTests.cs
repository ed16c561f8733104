using System;
using System.IO;
using System.Linq;
using Common;
using Common.ObjectCopier;
using Xunit;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Config;
using ZenreVex.Model;

namespace CalsaLia.Tests.Model
{
    [Collection("Settings")] // tests that set the settings directory run one at a time
    public class ExpressionStatsTreeTests
    {
        // ModelModule.LoadMultiEntitiesTree's tree, repository and factory of expression stats (its telemetry aside, which
        // needs WPF under Mono): a stat made through the tree and saved is in the tree's folder, Config\ExpressionStats,
        // from which the tree loads it back
        [Fact]
        public void AnExpressionStatSavedThroughItsTreeLandsInItsFolderAndLoadsBack()
        {
            // As in the mass clone tests, run before any entity is saved.
            Stats.ProtoUnderMono.AddSavedEntities();
            // The program's root is kept and put back in finally, for the tests that follow.
            var programRoot = Directories.Root;
            // A fresh root for each run, so the stats folder starts empty and holds only this
            // test's file.
            Directories.Root = Path.Combine(Path.GetTempPath(), "CalsaLia.Tests", Guid.NewGuid().ToString("N"));
            try
            {
                var syncManager = new TreesSyncManager<ExpressionStat>();
                var filesSyncManager = new TreesFilesSyncManager<ExpressionStat>();
                // Each call builds a new tree, so the second load reads from disk rather than from
                // memory.
                MultiEntityRootFolder<ExpressionStat> NewTree() => new MultiEntityRootFolder<ExpressionStat>(
                    PathsProvider.GetRelativeDir<ExpressionStat>(), new UndoRedoManager(), new TreeItemObserverProxy(syncManager, filesSyncManager));
                var tree = TreeHelper.LoadTree(NewTree());
                syncManager.Add(tree);
                Workflow.RegisterInstance(RepositoryLoadHelper.LoadRepositoryFromRootFolder(tree));
                Workflow.RegisterInstance(new Factory<ExpressionStat>(new ObjectCopierProto(), false));

                // Creates one new stat at the tree's root, the only one in it.
                tree.CreateEntityCommand.Execute(null);
                var stat = tree.Children.OfType<MultiEntityTreeItem<ExpressionStat>>().Single().Entity;
                stat.Expression.Value = "(1 + 2) * 10";
                stat.SaveEntity();
                // The folder is read only after the tree's window closes.
                tree.OnParentWindowClosing();

                // Exactly one file is in the stats folder: the one named for this stat.
                Assert.Equal(new[] { stat.GetFileName() },
                    Directory.GetFiles(PathsProvider.GetAbsoluteDir<ExpressionStat>()).Select(Path.GetFileName));
                var loaded = TreeHelper.LoadTree(NewTree()).GetAllChildren().OfType<MultiEntityTreeItem<ExpressionStat>>().Single().Entity;
                // The stat loaded back has the same Id, name and expression.
                Assert.Equal(new object[] { stat.Id, stat.Name, stat.Expression.Value }, new object[] { loaded.Id, loaded.Name, loaded.Expression.Value });
            }
            finally
            {
                Directories.Root = programRoot;
            }
        }
    }
}
