using System;
using System.IO;
using Common;
using Xunit;
using ZenreVex.Database;

namespace CalsaLia.Tests.Config
{
    // SwitchDatabase.exe's saving of the server settings it is started with, read back as CalsaLia reads them at its start.
    [Collection("Settings")] // sets the settings directory
    public class SwitchDatabaseTests : IDisposable
    {
        private readonly string previousDirectory = SingleFileObject.Directory;
        private readonly string directory = Path.Combine(Path.GetTempPath(), "calsalia-switch-" + Guid.NewGuid().ToString("N"));

        public SwitchDatabaseTests()
        {
            SingleFileObject.Directory = directory;
        }

        public void Dispose()
        {
            SingleFileObject.Directory = previousDirectory;
            if (Directory.Exists(directory)) Directory.Delete(directory, true);
        }

        // The databases tab's argument: the settings whole, serialized.
        [Fact]
        public void TheSettingsGivenSerializedAreSaved()
        {
            // No custom server is set, so DatabaseName reads back the bundled server's database
            // name.
            var settings = new ConfigDbServer { BundledServerDatabaseName = "Hands 2", CustomDataDirectory = Path.Combine(directory, "h2ndb") };

            // A single argument is the whole ConfigDbServer serialized to a string.
            Assert.True(SwitchDatabase.Program.SaveSettings(new[] { ProtoHelper.SerializeToString(settings) }));

            var loaded = new ConfigDbServer().Load();
            Assert.False(loaded.IsUsingCustomServer);
            Assert.Equal("Hands 2", loaded.DatabaseName);
            Assert.Equal(Path.Combine(directory, "h2ndb"), loaded.CustomDataDirectory);
        }

        // The database tab's five arguments: another server becomes the custom server; the bundled one's own connection keeps the bundled server.
        [Fact]
        public void TheServerAndDatabaseGivenAreSaved()
        {
            // The five arguments, in order, are host, port, user, password and database name. The
            // port is parsed to the number 5433.
            Assert.True(SwitchDatabase.Program.SaveSettings(new[] { "db.example", "5433", "tracker", "secret", "Hands" }));

            var loaded = new ConfigDbServer().Load();
            Assert.True(loaded.IsUsingCustomServer);
            Assert.Equal(new ServerConnection { Host = "db.example", Port = 5433, User = "tracker", Password = "secret" }, loaded.ServerConnection);
            Assert.Equal("Hands", loaded.DatabaseName);

            var bundled = new ServerConnection();
            // The bundled server's own default connection, passed as five arguments, is recognised
            // as the bundled server. Saving it after a custom server shows the switch back.
            Assert.True(SwitchDatabase.Program.SaveSettings(new[] { bundled.Host, bundled.Port.ToString(), bundled.User, bundled.Password, "Hands 3" }));

            loaded = new ConfigDbServer().Load();
            Assert.False(loaded.IsUsingCustomServer);
            Assert.Equal("Hands 3", loaded.DatabaseName);
        }
    }
}
