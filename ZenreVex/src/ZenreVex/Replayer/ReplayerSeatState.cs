using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
    /// <summary>One seat at one step of a replayed hand (ReplayHandStatesHelper makes a copy of each seat per step).</summary>
    public class ReplayerSeatState
    {
        public string Nickname { get; set; }

        public PlayerInHand Player { get; set; }

        public PocketCards PocketCards { get; set; }

        /// <summary>Seat index from 0, as the replayer's theme numbers the seats.</summary>
        public int SeatNmb { get; set; }

        public bool IsDealer { get; set; }

        public double Stacksize { get; set; }

        public double StacksizeInBB { get; set; }

        /// <summary>The stack at the start of the street: a raise is counted from it, as the raise's amount holds the bet before it.</summary>
        public double InitialStacksizeOnStreet { get; set; }

        public double BetAmount { get; set; }

        public double BetAmountInBB { get; set; }

        public bool IsActive { get; set; }

        public bool IsFolded { get; set; }

        public bool IsCardsVisible { get; set; }

        public bool IsCardsHidden { get; set; }

        public bool DidActionLast { get; set; }

        public ActionInHand LastAction { get; set; }

        public ActionTypes LastActionType { get; set; }

        public double? EquityPercents { get; set; }

        public bool IsChipsReturnedAtEnd { get; set; }

        public double AmountInWonPot { get; set; }

        /// <summary>The colour of the player's colour marker, null when he has none.</summary>
        public string ColorMarker { get; set; }

        public ReplayerHandState ParentHandState { get; set; }

        /// <summary>
        /// A shallow copy. Numbers, flags and strings are copied, but Player, PocketCards,
        /// LastAction and ParentHandState stay shared, so changing one of those objects changes it
        /// in every step's copy.
        /// </summary>
        public ReplayerSeatState Clone()
        {
            return (ReplayerSeatState)MemberwiseClone();
        }

        /// <summary>
        /// Sets the flag on this same instance and returns it, for chaining after Clone.
        /// </summary>
        public ReplayerSeatState SetIsActive(bool isActive)
        {
            IsActive = isActive;
            return this;
        }

        public ReplayerSeatState SetDidActionLast(bool didActionLast)
        {
            DidActionLast = didActionLast;
            return this;
        }

        /// <summary>
        /// Sets the owner on this same instance. Each step's copy needs it pointed at its own hand
        /// state.
        /// </summary>
        public ReplayerSeatState SetParenHandState(ReplayerHandState handState)
        {
            ParentHandState = handState;
            return this;
        }
    }
}
