using System.Collections.Generic;
using Common;

namespace ZenreVex.Import
{
    public partial class LastHandsProvider
    {
        /// <summary>The hero's hands auto-imported, by game number, with the players who put money in voluntarily.</summary>
        public LastHandsProvider()
        {
            LastHands = new Dictionary<long, LastHandProxy>();
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(AddToLastHands);
        }
    }
}
