using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenreVex.Live.Entities;
using ZenreVex.Poker;

namespace ZenreVex.Live
{
    public partial class HandStateLive
    {
        /// <summary>
        /// A hand from its seats and blinds, at the start of the preflop with an empty board.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HandStateLive(InitialHandStateLive initialState)
        {
            // The same InitialState object is kept, so AddShownCards writes pocket cards into the
            // caller's seats.
            InitialState = initialState;
            Board = new BoardStateLive();
            // Starts with a Preflop street, so CurrentStreet and AddAction have a street to work
            // on from the start.
            StreetActions = new List<StreetActionsLive> { new StreetActionsLive(Streets.Preflop) };
        }
    }
}
