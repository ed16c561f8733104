/*
 * View model for the marked-hands list with a one-step-at-a-time undo. AddMarkedHand takes a hand
 * out of the displayed list and pushes it onto tmpMarkedHands; RemoveMarkedHand inserts it at the
 * top of the list and drops it from tmpMarkedHands. Hands match on GameNumber and Room together.
 * Undo passes the newest recorded hand back to the provider's Mark.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.DataView;
using ZenreVex.DataView.HandList;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.MarkedHands
{
    public partial class MarkedHandsWindowViewModel : ObservableObject
    {
        private readonly IMarkedHandsProvider markedHandsProvider;
        /// <summary>
        /// Hands removed from the view, in removal order; the last entry is what Undo re-marks.
        /// </summary>
        private readonly List<Hand> tmpMarkedHands;

        private HandViewCollection _markedHands;

        public HandViewCollection MarkedHands
        {
            get => _markedHands;
            set
            {
                _markedHands = value;
                RaisePropertyChanged(nameof(MarkedHands));
            }
        }

        private void AddMarkedHand(Hand hand)
        {
            MarkedHands.RemoveAll(x => x.Hand.GameNumber == hand.GameNumber && x.Hand.Room == hand.Room);
            tmpMarkedHands.Add(hand);
        }

        private void RemoveMarkedHand(Hand hand)
        {
            // Index 0 puts the hand at the top of the list.
            MarkedHands.Insert
            (
                0,
                HandViewProps
                    .Create(hand)
                    .Player(hand.HeroPlayerByConfig?.Nickname)
                    .IsMarkedHandsList
                    .Build()
            );
            tmpMarkedHands.RemoveAll(x => x.GameNumber == hand.GameNumber && x.Room == hand.Room);
        }

        public ICommand UndoCommand => new RelayCommand(Undo, Enable);

        private void Undo()
        {
            // Last() throws on an empty list; Enable keeps the command disabled then.
            markedHandsProvider.Mark(tmpMarkedHands.Last());
        }

        private bool Enable()
        {
            return tmpMarkedHands.Count > 0;
        }
    }
}
