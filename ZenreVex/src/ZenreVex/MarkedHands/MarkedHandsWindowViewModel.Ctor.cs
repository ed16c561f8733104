using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Database;
using ZenreVex.DataView;
using ZenreVex.DataView.HandList;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.MarkedHands
{
    public partial class MarkedHandsWindowViewModel
    {
        /// <summary>
        /// The marked hands, newest first; a hand unmarked leaves the list and can be marked again (Undo), which puts it back.
        /// </summary>
        public MarkedHandsWindowViewModel()
        {
            markedHandsProvider = Workflow.Get<IMarkedHandsProvider>();
            tmpMarkedHands = new List<Hand>();
            // Each hand is shown for the hero from the config. The nickname is null when the hand
            // has none.
            MarkedHands = new HandViewCollection(markedHandsProvider.GetMarkedHands()
                .Select(hand => HandViewProps.Create(hand).Player(hand.HeroPlayerByConfig?.Nickname).IsMarkedHandsList.Build())
                .ToList());

            // Subscribes only after MarkedHands is built, so the handlers always have a list to
            // change.
            Workflow.EventAggregator.GetEvent<HandUnmarked>().Subscribe(AddMarkedHand);
            Workflow.EventAggregator.GetEvent<HandMarked>().Subscribe(RemoveMarkedHand);
        }
    }
}
