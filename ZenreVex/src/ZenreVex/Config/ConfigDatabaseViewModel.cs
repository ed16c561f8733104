/*
 * Lets the user pick another database. If the choice differs from the current one, it starts a
 * separate switcher process with the new connection values and shuts this application down.
 * QuoteArgument turns each value into a single quoted command-line argument.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows.Input;

using Common;

using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Import;

namespace ZenreVex.Config
{
    public partial class ConfigDatabaseViewModel : ObservableObject
    {
        private string databaseName;

        public string DatabaseName
        {
            get => databaseName;
            set
            {
                databaseName = value;
                RaisePropertyChanged("DatabaseName");
            }
        }

        public ICommand ChangeDatabaseCommand => new RelayCommand(() =>
        {
            var res = Workflow.Get<IDatabaseDialogService>().ShowDialog(ConfigDbServer.I.ServerConnection, DatabaseTypes.TELVAREL3, DatabaseName, false, true);
            // A null result leaves everything as it is.
            if (res != null)
            {
                // Only a different database name, host or port triggers the switch. A changed user
                // or password on its own does not.
                if (res.DatabaseName != DatabaseName || res.ServerConnection.Host != ConfigDbServer.I.ServerConnection.Host || res.ServerConnection.Port != ConfigDbServer.I.ServerConnection.Port)
                {
                    Process.Start("SwitchDatabase.exe",
                        $"{QuoteArgument(res.ServerConnection.Host)} {QuoteArgument(res.ServerConnection.Port)} {QuoteArgument(res.ServerConnection.User)} {QuoteArgument(res.ServerConnection.Password)} {QuoteArgument(res.DatabaseName)}");

                    ApplicationHelper.ShutDown();
                }
            }
        }, () => !importStateProvider.IsManualImportRunning);

        private static string QuoteArgument(object value)
        {
            var text = Convert.ToString(value) ?? string.Empty;
            // Doubles any backslashes that precede a quote and escapes the quote itself, so the
            // quote stays inside the argument. For example, a\"b becomes a\\\"b.
            var escaped = Regex.Replace(text, @"(\\*)""", "$1$1\\\"");
            // Doubles trailing backslashes so the closing quote added below is not escaped. For
            // example, C:\dir\ becomes C:\dir\\.
            escaped = Regex.Replace(escaped, @"(\\+)$", "$1$1");
            return "\"" + escaped + "\"";
        }

        private ImportStateProvider importStateProvider;
    }
}
