using System;
using Common;
using ZenreVex.Hud;

namespace ZenreVex.Import {
    public partial class FindTableDynamic {

        /// <summary>
        /// The tables that the rooms' dynamic messages named for their hands (each new hand the HUD receives),
        /// kept for half an hour; a hand found in none of them is looked for among the open windows.
        /// </summary>
        public FindTableDynamic() {
            // Entries expire after 30 minutes, and a hand older than that falls back to the window
            // search.
            expirableFoundTables = new ExpirableDictionary<long, IntPtr>(TimeSpan.FromMinutes(30));
            Workflow.EventAggregator.GetEvent<DynamicNewHandReceived>().Subscribe(OnDynamicMessagesSequenceProcessed);
        }
    }
}
