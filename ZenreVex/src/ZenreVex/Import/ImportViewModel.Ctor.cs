using System.Collections.Generic;
using System.Linq;
using ZenreVex.Config;

namespace ZenreVex.Import
{
    public partial class ImportViewModel
    {
        /// <summary>
        /// The import's commands (the stop allowed, but while the hands of a period are counted); the periods to import
        /// from (the index of one is the months it takes back, 0 all the time) with the one of ConfigImport chosen; the
        /// state of the database's hands and statistics.
        /// </summary>
        public ImportViewModel()
        {
            InitializeCommands();
            AllowStopCommand = true;
            AvailableImportPeriods = new List<string> { Properties.Common.AllTime }
                .Concat(Enumerable.Range(1, 12).Select(GetImportPeriodName)).ToList();
            // Stops the ImportPeriod setter from saving the config while the stored choice is
            // being applied.
            isRaiseEventsDisabled = true;
            // Null when the stored index lies outside 0..12, which leaves no period selected.
            ImportPeriod = AvailableImportPeriods.ElementAtOrDefault(ConfigImport.I.LastMonthsToImport);
            isRaiseEventsDisabled = false;
            UpdateHandsAndPlayersState();
        }
    }
}
