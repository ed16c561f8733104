using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public partial class TournamentInfoFilter
    {
        /// <summary>Hits all tournaments: any buy-in, starting stack and number of players, tables of 2 to 10 seats.</summary>
        public TournamentInfoFilter()
        {
            BuyIn = Range.ZeroToInf;
            InitialStacksizeInBb = Range.ZeroToInf;
            // These are the same table-size bounds that HitsAllHands treats as no restriction.
            TableSize = new Range(2d, 10d);
            TotalPlayers = Range.ZeroToInf;
        }
    }
}
