using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Common;
using Npgsql;
using Xunit;
using ZenreVex.Config;
using ZenreVex.Database;

namespace CalsaLia.Tests.Config
{
    // The settings window's tabs, each through its own view model and save.
    [Collection("Settings")] // sets the settings directory
    public class SettingsTabsTests : IDisposable
    {
        /// <summary>
        /// The directory is read before the constructor changes it, so Dispose can restore it for
        /// the next test in the collection.
        /// </summary>
        private readonly string previousDirectory = SingleFileObject.Directory;
        private readonly string directory = Path.Combine(Path.GetTempPath(), "calsalia-settings-" + Guid.NewGuid().ToString("N"));

        public SettingsTabsTests()
        {
            SingleFileObject.Directory = directory;
        }

        public void Dispose()
        {
            SingleFileObject.Directory = previousDirectory;
            if (Directory.Exists(directory)) Directory.Delete(directory, true);
        }

        // The auto import tab with its last folder removed: the empty list is saved and read back empty, and the tab opens on it again.
        [Fact]
        public void AutoImportFoldersAllRemovedAreReadBackAsAnEmptyList()
        {
            var tab = new ConfigAutoImportViewModel(new ConfigAutoImport { AutoImportFolders = new List<string> { Path.Combine(directory, "hands") } });
            // Removing the only folder leaves an empty list. That is the case checked, not a list
            // with one entry fewer.
            tab.AutoImportFolders.RemoveItem(tab.AutoImportFolders.Items.Single());

            // Removing the folder must count as a change, or nothing is written and the load reads
            // the old settings.
            Assert.True(tab.SaveIfChanged());
            var loaded = new ConfigAutoImport().Load();

            // The list must come back empty, not null, since a new view model is built on it.
            Assert.NotNull(loaded.AutoImportFolders);
            Assert.Empty(new ConfigAutoImportViewModel(loaded).AutoImportFolders.Items);
        }

        // Needs the PostgreSQL server on this machine that ConfigDbServer's defaults name (.ci/run starts it).
        // The databases tab: the row of a new database, once named, becomes that database on the bundled server, built.
        [Fact]
        public async Task ANewDatabaseNamedOnTheDatabasesTabIsCreated()
        {
            // An eight-hex-digit random suffix keeps runs from colliding on the shared server.
            var name = "calsalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var server = ConfigDbServer.I.BundledServerConnection;
            var tab = new ConfigDatabasesViewModel { Databases = new ObservableCollection<DatabaseViewModel>() };

            tab.CreateDatabaseCommand.Execute(null);
            tab.SelectedDatabase.Name = name;
            // Leaving edit mode with the name set starts the creation. It runs in the background,
            // so the loop below polls for the result.
            tab.SelectedDatabase.IsInEditMode = false;
            try
            {
                string version = null;
                // The loop polls every 100 ms, at most 300 times (about 30 s). The version stays
                // null until the database and its key_value table exist.
                for (var i = 0; i < 300 && version == null; i++)
                {
                    await Task.Delay(100);
                    version = DatabaseVersion(server, name);
                }

                Assert.Equal("20160521", version);
                Assert.Equal(name, tab.Databases.Single().Name);
            }
            finally
            {
                // The database is dropped in finally, so it is removed even when an assertion
                // fails.
                if (PgDatabaseHelper.DatabaseExists(name, server))
                    PgDatabaseHelper.DropDatabase(server, name);
            }
        }

        /// <summary>
        /// This returns null on any Npgsql or PostgreSQL error, such as a missing database or a
        /// table not yet built, so the caller keeps polling. Other exceptions still propagate.
        /// </summary>
        private static string DatabaseVersion(ServerConnection server, string name)
        {
            try
            {
                using (var conn = server.Open(name))
                using (var cmd = new NpgsqlCommand("select value from key_value where key = 'dbversion'", conn))
                    return cmd.ExecuteScalar() as string;
            }
            catch (Exception e) when (e is NpgsqlException || e is PostgresException)
            {
                return null;
            }
        }
    }
}
