/*
 * Holds one step of a replayed poker hand: its seats, board cards, pot as an amount and in big
 * blinds, the starting pot, pot odds, street and last action. Flags mark the first, final and
 * board-dealing steps. ToString uses the board-dealing flag to choose its text: the board cards
 * for a dealing step, otherwise the last action. Seats are found by nickname through GetSeatState.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
    public class ReplayerHandState
    {
        private int _stateIndex;

        public int StateIndex
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _stateIndex; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _stateIndex = value; }
        }

        /// <summary>
        /// A public field that starts as an empty list, so GetSeatState can be called before any
        /// seat is added; it then returns null.
        /// </summary>
        public List<ReplayerSeatState> Seats = new List<ReplayerSeatState>();

        /// <summary>
        /// Stays null until something assigns it; ToString reads it only when IsBoardDealingState
        /// is set.
        /// </summary>
        private List<Card> _boardCards;

        public List<Card> BoardCards
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _boardCards; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _boardCards = value; }
        }

        private double _pot;

        public double Pot
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _pot; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _pot = value; }
        }

        /// <summary>
        /// Set separately from Pot; nothing here computes one from the other, so whoever builds the
        /// state must keep the two consistent.
        /// </summary>
        private double _potInBB;

        public double PotInBB
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _potInBB; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _potInBB = value; }
        }

        /// <summary>
        /// Kept apart from Pot, so the pot at the start of the hand stays available while Pot
        /// changes from step to step.
        /// </summary>
        double _initialPot;
        public double InitialPot
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _initialPot; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _initialPot = value; }
        }

        double _initialPotInBB;
        public double InitialPotInBB
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _initialPotInBB; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _initialPotInBB = value; }
        }

        private PotOdds _potOdds;

        public PotOdds PotOdds
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _potOdds; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _potOdds = value; }
        }

        private bool _isFinalState;

        public bool IsFinalState
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isFinalState; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isFinalState = value; }
        }

        /// <summary>
        /// Chooses the branch in ToString: when true the board cards are shown, otherwise
        /// LastActionInHand.
        /// </summary>
        private bool _isBoardDealingState;

        public bool IsBoardDealingState
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isBoardDealingState; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isBoardDealingState = value; }
        }

        private Streets _street;

        public Streets Street
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _street; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _street = value; }
        }

        private bool _isFirstState;

        public bool IsFirstState
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isFirstState; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isFirstState = value; }
        }

        private ActionInHand _lastActionInHand;

        public ActionInHand LastActionInHand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _lastActionInHand; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _lastActionInHand = value; }
        }

        /// <summary>
        /// Returns the first seat whose Nickname equals the given one, or null if there is none.
        /// String == compares ordinally and is case-sensitive, so "Bob" does not match "bob". If
        /// two seats share a nickname, only the earlier one is ever returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ReplayerSeatState GetSeatState(string nickname)
        {
            return Seats.FirstOrDefault(x => x.Nickname == nickname);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // A dealing step is shown as the abbreviation of each board card, with " " passed to
            // AggregateToStr as the separator.
            if (IsBoardDealingState)
                return BoardCards.AggregateToStr(x => x.Abbreviation, " ");

            // Every other step, including the first and final ones, shows the text of its last
            // action.
            return LastActionInHand.ToString();
        }
    }
}
