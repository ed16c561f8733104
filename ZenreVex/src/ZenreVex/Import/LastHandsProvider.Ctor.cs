using System.Collections.Generic;
using Common;

namespace ZenreVex.Import
{
    public partial class LastHandsProvider
    {
        /// <summary>
        /// The hands auto imported while the auto import runs (those with a hero), by game number.
        /// </summary>
        public LastHandsProvider()
        {
            LastHands = new Dictionary<long, LastHandProxy>();
            // The dictionary is created before subscribing, so an arriving hand always finds it.
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(AddToLastHands);
        }
    }
}
