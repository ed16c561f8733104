using System;
using System.Collections.Generic;
using Common;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import {
    public partial class HandsOnTableProvider {
        /// <summary>
        /// The hands auto imported (those with a hero) by the table they were played on, the last first.
        /// </summary>
        public HandsOnTableProvider() {
            // Both are created before subscribing, since AddHand uses them as soon as a hand is
            // imported.
            lastHandsTables = new Dictionary<IntPtr, List<Hand>>();
            lockObj = new object();
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(AddHand);
        }
    }
}
