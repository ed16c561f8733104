/*
 * Tracks whether a manual import is running through IsManualImportRunning. The constructor
 * subscribes the two handlers to the manual import started and stopped events, so the flag turns
 * true on start and false on stop. The handlers ignore their argument.
 */
using System.Runtime.CompilerServices;

using Common;
using Common.MethodBoundaryAspect.Fody.Attributes;

namespace ZenreVex.Import {
    public class ImportStateProvider {

        /// <summary>
        /// Written by the two handlers below; the setter is public, so outside code can change it
        /// too.
        /// </summary>
        public bool IsManualImportRunning { get; set; }

        /// <summary>The marked handlers below follow the manual import's start and stop (ImportViewModel publishes them):
        /// no weaving subscribes them in this build.</summary>
        public ImportStateProvider() {
            Workflow.EventAggregator.GetEvent<ManualImportStarted>().Subscribe(OnHandAppendet);
            Workflow.EventAggregator.GetEvent<ManualImportStopped>().Subscribe(OnQueueEmpty);
        }

        [AspectMethod(typeof(EventSubscriberAspect))]
        [MethodImpl(MethodImplOptions.NoInlining)]
        [EventSubscriber(EventNames.HandAppended)]
        private void OnHandAppendet(object notUsed) {
            IsManualImportRunning = true;
        }

        [AspectMethod(typeof(EventSubscriberAspect))]
        [MethodImpl(MethodImplOptions.NoInlining)]
        [EventSubscriber(EventNames.QueueEmpty)]
        private void OnQueueEmpty(object notUsed) {
            IsManualImportRunning = false;
        }

    }
}
