using System;
using System.Diagnostics;
using System.IO;
using Common;
using ZenreVex.Database;

namespace SwitchDatabase
{
    /// <summary>
    /// SwitchDatabase.exe: the settings start it, with the database chosen, just before CalsaLia shuts down. It waits for
    /// CalsaLia to close, saves the new server settings (ConfigDbServer) and starts CalsaLia.exe again, which then opens
    /// that database. Its arguments are either one ConfigDbServer serialized by ProtoHelper.SerializeToString (the
    /// databases tab: a bundled server's database, a custom server, a cluster folder) or five, host, port, user, password
    /// and database (the database tab's server dialog).
    /// </summary>
    public static class Program
    {
        private const string CalsaLiaProcessName = "CalsaLia";

        [STAThread]
        public static int Main(string[] args)
        {
            foreach (var process in Process.GetProcessesByName(CalsaLiaProcessName))
            {
                using (process)
                    process.WaitForExit();
            }

            var saved = SaveSettings(args);
            Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CalsaLiaProcessName + ".exe"));
            return saved ? 0 : 1;
        }

        /// <summary>Saves the server settings that the arguments give; false when they can't be written.</summary>
        public static bool SaveSettings(string[] args)
        {
            return NewSettings(args).Save();
        }

        private static ConfigDbServer NewSettings(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    return ProtoHelper.Deserialize<ConfigDbServer>(args[0]);
                case 5:
                    var server = new ServerConnection { Host = args[0], Port = int.Parse(args[1]), User = args[2], Password = args[3] };
                    var settings = new ConfigDbServer().Load();
                    if (!server.Equals(settings.BundledServerConnection))
                        return settings.SetCustomServer(server, args[4]);

                    // the bundled server chosen: the program starts it again and opens the database on it
                    settings.IsUsingCustomServer = false;
                    settings.BundledServerDatabaseName = args[4];
                    return settings;
                default:
                    throw new ArgumentException("SwitchDatabase takes a ConfigDbServer serialized, or host, port, user, password and database");
            }
        }
    }
}
