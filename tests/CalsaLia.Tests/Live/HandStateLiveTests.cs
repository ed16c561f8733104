using System.Collections.Generic;
using ZenreVex.Live;
using ZenreVex.Live.Entities;
using Xunit;

namespace CalsaLia.Tests.Live
{
    /// <summary>The live hand's summary: what each seat has put in the pot.</summary>
    public class HandStateLiveTests
    {
        // In a straddled hand the blinds and the straddle are each put in by the seat that posted them.
        [Fact]
        public void StraddleIsInvestedByItsPoster()
        {
            var initialState = new InitialHandStateLive
            {
                TableSize = 4,
                SBAmount = 0.05,
                BBAmount = 0.1,
                Straddle = 0.2,
                Seats = new List<InitialSeatStateLive>
                {
                    new InitialSeatStateLive { SeatNmb = 0, Nickname = "PlayerA", PostedSmallBlind = true },
                    new InitialSeatStateLive { SeatNmb = 1, Nickname = "PlayerB", PostedBigBlind = true },
                    new InitialSeatStateLive { SeatNmb = 2, Nickname = "PlayerC", PostedStraddle = true },
                    new InitialSeatStateLive { SeatNmb = 3, Nickname = "PlayerD" }
                }
            };

            var summary = new HandStateLive(initialState).CalculateSummaryData();

            Assert.Equal(new[] { 0.05, 0.1, 0.2, 0 }, summary.Investments);
        }
    }
}
