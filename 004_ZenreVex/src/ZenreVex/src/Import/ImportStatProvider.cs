using System.Runtime.CompilerServices;

using Common;
using Common.MethodBoundaryAspect.Fody.Attributes;

namespace ZenreVex.Import {
    public class ImportStateProvider {

        public bool IsManualImportRunning { get; set; }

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
