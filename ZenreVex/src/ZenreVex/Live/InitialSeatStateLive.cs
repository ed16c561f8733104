/*
 * Holds one seat's starting data for a live hand and converts it to and from PlayerInHand. Seat
 * numbers are zero-based here and one-based in PlayerInHand. FromPlayerInHand also derives the
 * opening bet from the blind flags.
 */
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using Newtonsoft.Json;

#pragma warning disable 649
namespace ZenreVex.Live
{
    public class InitialSeatStateLive
    {
        public int SeatNmb { get; set; }

        public string Nickname { get; set; }

        public double Stacksize { get; set; }

        public bool PostedBigBlind { get; set; }

        public bool PostedSmallBlind { get; set; }

        public bool PostedBigBlindOutOfQueue { get; set; }

        public bool PostedSmallBlindOutOfQueue { get; set; }

        public bool PostedStraddle;

        public double? InitialBetAmount { get; set; }

        public Positions Position { get; set; }

        public bool IsDealer { get; set; }

        public bool IsHero { get; set; }

        public PocketCards PocketCards { get; set; }

        public static InitialSeatStateLive FromPlayerInHand(PlayerInHand player, double sbAmount, double bbAmount)
        {
            InitialSeatStateLive seatState;

            seatState = new InitialSeatStateLive
            {
                SeatNmb = player.SeatNmb - 1,
                Nickname = player.Nickname,
                Stacksize = player.InitialStacksize,
                PostedBigBlind = player.PostedBigBlindFirst,
                PostedSmallBlind = player.PostedSmallBlindFirst,
                PostedSmallBlindOutOfQueue = player.PostedSmallBlindOutOfQueue,
                PostedBigBlindOutOfQueue = player.PostedBigBlindOutOfQueue,
                Position = player.Position,
                IsDealer = player.IsDealer,
                IsHero = player.IsHero,
                PocketCards = player.PocketCards,
                PostedStraddle = player.PostedStraddle
            };

            // A big blind posted first takes precedence over a small blind. An out-of-queue big
            // blind then overrides either, so with blinds 1/2 a small-blind-first player who also
            // posted the big blind out of queue gets 2. A straddle or an out-of-queue small blind
            // alone leaves InitialBetAmount null.
            if (player.PostedBigBlindFirst)
            {
                seatState.InitialBetAmount = bbAmount;
            }
            else if(player.PostedSmallBlindFirst)
            {
                seatState.InitialBetAmount = sbAmount;    
            }

            if (player.PostedBigBlindOutOfQueue)
            {
                seatState.InitialBetAmount = bbAmount;    
            }

            return seatState;
        }

        public PlayerInHand ToPlayerInHand()
        {
            // Only the fields listed here are carried back. The seat number is shifted to
            // one-based again, and Position, PocketCards and InitialBetAmount are not set.
            return new PlayerInHand(null)
            {
                SeatNmb = SeatNmb + 1,
                Nickname = Nickname,
                InitialStacksize = Stacksize,
                PostedBigBlindFirst = PostedBigBlind,
                PostedSmallBlindFirst = PostedSmallBlind,
                PostedBigBlindOutOfQueue = PostedBigBlindOutOfQueue,
                PostedSmallBlindOutOfQueue = PostedSmallBlindOutOfQueue,
                IsDealer = IsDealer,
                IsHero = IsHero,
                PostedStraddle = PostedStraddle
            };
        }

        public override string ToString()
        {
            // The seat number shown is the zero-based one.
            return $"Seat {SeatNmb}: {Nickname} {Stacksize}";
        }
    }
}
