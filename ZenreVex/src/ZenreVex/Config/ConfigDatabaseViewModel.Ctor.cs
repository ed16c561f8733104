using Common;
using ZenreVex.Database;
using ZenreVex.Import;

namespace ZenreVex.Config
{
    public partial class ConfigDatabaseViewModel
    {
        /// <summary>The database settings: the database in use; it can be changed while no manual import runs.</summary>
        public ConfigDatabaseViewModel()
        {
            // Needed by the change command's can-execute. The name shown is the one saved in the
            // server config.
            importStateProvider = Workflow.Get<ImportStateProvider>();
            DatabaseName = ConfigDbServer.I.DatabaseName;
        }
    }
}
