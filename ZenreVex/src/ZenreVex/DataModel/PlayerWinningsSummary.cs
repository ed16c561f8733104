/*
 * Builds winnings records for a player from a single hand or a single tournament summary.
 * PlayerStatisticsWinData holds cash-game totals in the main currency and in big blinds, along
 * with win rates per 100 hands. PlayerWinningsSummary splits results into that cash part and a
 * tournament part. The factories each produce a record for one hand or one tournament, and
 * PlayerStatisticsWinData.Add sums such records into running totals.
 */
namespace ZenreVex.DataModel
{
    using Common;
    using ZenreVex.Common;
    using ZenreVex.Config;
    using ZenreVex.Poker;
    using ZenreVex.ParseAndProcess;
    using ZenreVex.ParseAndProcess.Entities;
    using JetBrains.Annotations;
    using ProtoBuf;

    [ProtoContract]
    public class PlayerStatisticsWinData
    {
        [ProtoMember(01)]
        public double NetWon { get; set; }

        [ProtoMember(02)]
        public double AllinEv { get; set; }

        [ProtoMember(03)]
        public double NetWonFromHero { get; set; }

        [ProtoMember(04)]
        public double NetWonInBB { get; set; }

        [ProtoMember(05)]
        public double AllinEvInBB { get; set; }

        [ProtoMember(06)]
        public int HandsCount { get; set; }

        /// <summary>
        /// Big blinds won per 100 hands: 15 BB over 300 hands gives 15 * 100 / 300 = 5. With zero
        /// hands it returns 0 instead of dividing by zero.
        /// </summary>
        public double WinRate => this.HandsCount > 0 ? this.NetWonInBB * 100d / this.HandsCount : 0;

        public double EvWinRate => this.HandsCount > 0 ? this.AllinEvInBB * 100d / this.HandsCount : 0;

        /// <summary>
        /// Adds every field, HandsCount included, so each source's win rate is weighted by its
        /// hands in the merged result.
        /// </summary>
        public void Add([NotNull] PlayerStatisticsWinData data)
        {
            this.NetWon += data.NetWon;
            this.AllinEv += data.AllinEv;
            this.NetWonFromHero += data.NetWonFromHero;
            this.NetWonInBB += data.NetWonInBB;
            this.AllinEvInBB += data.AllinEvInBB;
            this.HandsCount += data.HandsCount;
        }

        public static PlayerStatisticsWinData FromPlayerInHand(PlayerInHand player, Hand hand)
        {
            // Money amounts are converted from the hand's currency to the configured main
            // currency, so hands played in different currencies can be summed.
            var amountWonInMainCurrency = player.AmountWonInHand.ConvertCurrencies(hand.Currency, ConfigCurrencies.I.MainCurrency);
            // AllinEv subtracts the all-in EV difference from the amount won. The BB figures use
            // unconverted amounts, because dividing by a big blind in the same currency cancels
            // the currency out.
            return new PlayerStatisticsWinData
                {
                    HandsCount = 1,
                    NetWon = amountWonInMainCurrency,
                    AllinEv = amountWonInMainCurrency - player.AllInEvDiff.ConvertCurrencies(hand.Currency, ConfigCurrencies.I.MainCurrency),
                    NetWonFromHero = player.AmountWonFromHero.ConvertCurrencies(hand.Currency, ConfigCurrencies.I.MainCurrency),
                    NetWonInBB = player.AmountWonInHand / hand.BBAmount,
                    AllinEvInBB = (player.AmountWonInHand - player.AllInEvDiff) / hand.BBAmount
            };
        }
    }

    [ProtoContract]
    public partial class PlayerWinningsSummary
    {
        [ProtoMember(01)]
        public PlayerStatisticsWinData CashWinData { get; set; }

        [ProtoMember(02)]
        public TournamentsWinData TournamentsWinData { get; set; }

        public int TotalHandsCount => this.CashWinData.HandsCount + this.TournamentsWinData.HandsCount;

        public static PlayerWinningsSummary FromPlayerInHand(PlayerInHand player, Hand hand)
        {
            var summary = new PlayerWinningsSummary();

            // Tournament hands never fill CashWinData, and cash hands leave TournamentsWinData as
            // it was constructed.
            if (hand.IsTourney)
            {
                // TournamentsWinData is used right after construction, so the constructor must
                // leave it non-null.
                summary.TournamentsWinData.HandsCount = 1;
                if (player.TournamentInfo.LeftTournament)
                {
                    // Points tournaments pass 0 for both prize and buy-in, so they add no money
                    // while OnFinishedTournament is still called.
                    summary.TournamentsWinData.OnFinishedTournament(
                        hand.TournamentInfo.Currency == Currencies.Points ? 0 : player.TournamentInfo.Prize,
                        hand.TournamentInfo.Currency == Currencies.Points ? 0 : hand.TournamentInfo.BuyInWithRake);
                }

                // Rebuys and bounties are passed on only when positive, and unlike prize and
                // buy-in they are not zeroed for points tournaments.
                if (player.TournamentInfo.RebuyAmount > 0)
                    summary.TournamentsWinData.OnDidRebuy(player.TournamentInfo.RebuyAmount, player.TournamentInfo.RebuysCount);

                if (player.TournamentInfo.Bounty > 0)
                    summary.TournamentsWinData.AddBounty(player.TournamentInfo.Bounty, hand.TournamentInfo.BuyInWithRake);
            }
            else
            {
                summary.CashWinData = PlayerStatisticsWinData.FromPlayerInHand(player, hand);
            }

            return summary;
        }

        public static PlayerWinningsSummary FromTournamentSummary(PlayerTournamentSummaryParseData playerSummary, TournamentSummaryParseData tournamentSummary)
        {
            var summary = new PlayerWinningsSummary();
            // Prize and buy-in are converted from the summary's currency into the currency that
            // TournamentsWinData holds; no hand count is set here.
            summary.TournamentsWinData.OnFinishedTournament(
                playerSummary.Prize.ConvertCurrencies(tournamentSummary.Currency, summary.TournamentsWinData.Currency),
                tournamentSummary.BuyInWithRake.ConvertCurrencies(tournamentSummary.Currency, summary.TournamentsWinData.Currency));
            return summary;
        }
    }
}
