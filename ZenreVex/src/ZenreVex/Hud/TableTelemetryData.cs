/*
 * Snapshot of a table's game settings, filled from a hand by FromHand. GameType and LimitInfo
 * build a new object on every read, so field changes show up in the next read.
 */
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    public class TableTelemetryData
    {
        public bool IsLimit;
        public bool IsNoLimit;
        public bool IsPotLimit;
        public bool IsCap;
        public bool IsOmaha;
        public int TableSize;
        public bool IsTourney;
        public bool IsZoom;
        public int BuyInInCents;
        public int BigBlindInCents;
        public Rooms Room;
        /// <summary>
        /// Hold'em is taken to mean "not Omaha", and the player range is fixed at exactly
        /// TableSize, so 6 gives 6..6.
        /// </summary>
        public GameType GameType => new GameType
        {
            IsHoldem = !IsOmaha,
            IsOmaha = IsOmaha,
            IsNoLimit = IsNoLimit,
            IsLimit = IsLimit,
            IsPotLimit = IsPotLimit,
            IsCash = !IsTourney,
            IsTourney = IsTourney,
            IsZoom = IsZoom,
            IsCap = IsCap,
            HasStraddlePoster = HasStraddlePoster,
            IsNoLimitOrPotLimit = (IsNoLimit || IsPotLimit),
            PlayersInHandRange = new Common.Range(TableSize, TableSize)
        };

        /// <summary>
        /// The cash flags are set only when the table is not a tournament.
        /// </summary>
        public LimitInfo LimitInfo => new LimitInfo
        {
            IsTourney = IsTourney,
            IsLimitCash = (IsLimit && !IsTourney),
            IsNoLimitCash = (IsNoLimit && !IsTourney),
            BuyInInCents = BuyInInCents,
            BbInCents = BigBlindInCents
        };

        public static TableTelemetryData FromHand(Hand hand)
        {
            return new TableTelemetryData
            {
                IsLimit = hand.IsLimit,
                IsNoLimit = (!hand.IsPotLimit && !hand.IsLimit),
                IsPotLimit = hand.IsPotLimit,
                IsCap = hand.IsCap,
                IsOmaha = hand.IsOmaha,
                TableSize = hand.TableSize,
                IsTourney = hand.IsTourney,
                IsZoom = hand.IsZoom,
                BuyInInCents = ((hand.IsTourney && hand.TournamentInfo != null) ? ((int)(hand.TournamentInfo.BuyIn * 100.0)) : 0),
                BigBlindInCents = (hand.IsTourney ? 0 : ((int)(hand.BBAmount * 100.0))),
                Room = hand.Room
            };
        }

        /// <summary>
        /// FromHand never sets this flag, so it stays false unless it is assigned directly.
        /// </summary>
        public bool HasStraddlePoster;
    }
}
