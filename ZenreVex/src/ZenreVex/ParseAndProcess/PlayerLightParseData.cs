/*
 * Builds per-player records from parsed hand histories: PlayerLightParseData derives preflop flags
 * (VPIP, preflop raise, limp and their opportunities) from an already processed Hand, and
 * PlayerParsedData holds a player's seat, stack, blinds and winnings, with
 * PlayerTournamentInfoParseData for rebuys, place, prize and bounty. FromLivePlayerInfo needs
 * hand.IsProcessed to be true before it reads actions.
 */
using System.Linq;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    public class PlayerLightParseData
    {
        public string Nickname { get; set; }

        public bool DidVpip { get; set; }

        public bool DidPfr { get; set; }

        public bool DidLimp { get; set; }

        public bool HadVpipOpp { get; set; }

        public bool HadLimpOpp { get; set; }

        public static PlayerLightParseData FromLivePlayerInfo(PlayerInHand player, Hand hand)
        {
            if (player == null)
                throw new System.ArgumentNullException(nameof(player));
            if (hand == null)
                throw new System.ArgumentNullException(nameof(hand));

            if (!hand.IsProcessed)
                throw new System.InvalidOperationException("Hand should be processed");

            var data = new PlayerLightParseData
            {
                Nickname = player.Nickname,
                DidVpip = player.DidVpip
            };
            // A player who put money in voluntarily, or who has at least one action anywhere in
            // the hand, is counted as having had the chance to VPIP; a player with no actions at
            // all gets false.
            data.HadVpipOpp = data.DidVpip || !hand.GetAllActions().All(x => x.Nickname != player.Nickname);

            // The raise and limp flags below are only worked out for VPIP players, so for everyone
            // else DidPfr, DidLimp and HadLimpOpp stay false.
            if (!data.DidVpip)
                return data;

            data.HadVpipOpp = true;

            var preflopActions = hand.GetPlayersActionsOnStreet(player.Nickname, Streets.Preflop).ToList();
            data.DidPfr = preflopActions.Any(x => x.Type == ActionTypes.Raise);

            var firstAction = preflopActions.FirstOrDefault();
            if (firstAction == null)
                return data;

            // A limp is a first preflop action that is a call whose amount equals the big blind
            // within 1e-06, by a player who did not post the big blind first. Example: with
            // BBAmount 2, a first action Call of 2.0 is a limp, but a Call of 6 facing a raise is
            // not.
            data.DidLimp = global::Common.DoubleExtensions.IsAlmostEqual(firstAction.Amount, hand.BBAmount, 1e-06) &&
                           firstAction.Type == ActionTypes.Call &&
                           !player.PostedBigBlindFirst;
            // The player could limp when their first preflop action faced a call of exactly one
            // big blind, meaning nobody had raised ahead of them.
            data.HadLimpOpp = global::Common.DoubleExtensions.IsAlmostEqual(firstAction.AmountToCall, hand.BBAmount, 1e-06) &&
                              !player.PostedBigBlindFirst;

            return data;
        }
    }
    public class PlayerParsedData
    {
        public string Nickname { get; set; }
        public double Stacksize { get; set; }
        public int SeatNmb { get; set; }
        public PocketCards PocketCards { get; set; }
        public bool IsHero { get; set; }
        public double? ReturnedBet { get; set; }
        public bool? IsSittingOut { get; set; }
        public bool? PostedSmallBlind { get; set; }
        public bool? PostedBigBlind { get; set; }
        public bool? PostedBigBlindOutOfQueue { get; set; }
        public bool? PostedSmallBlindOutOfQueue { get; set; }
        /// <summary>
        /// Starts at 0 rather than null, unlike the other optional amounts.
        /// </summary>
        public double? PotWonAtSd { get; set; } = 0;
        public bool PostedStraddle { get; set; }
        public double? AmountWon { get; set; }

        private PlayerTournamentInfoParseData mTournamentInfo;
        public PlayerTournamentInfoParseData TournamentInfo
        {
            // Created on first read, so the getter returns a fresh empty object instead of null
            // even after null is assigned.
            get { return mTournamentInfo ?? (mTournamentInfo = new PlayerTournamentInfoParseData()); }
            set { mTournamentInfo = value; }
        }

        public override string ToString()
        {
            return $"Seat {SeatNmb}: {Nickname} ({Stacksize})";
        }
    }

    public class PlayerTournamentInfoParseData
    {
        public bool? DidRebuy { get; set; }
        public bool? DidDoubleRebuy { get; set; }
        public double? RebuyAmount { get; set; }
        public bool? LeftTournament { get; set; }
        public int? Place { get; set; }
        public double? Prize { get; set; }
        public double? Bounty { get; set; }

        public PlayerTournamentInfoParseData AddBounty(double bounty)
        {
            // A missing bounty counts as 0, so repeated calls add up. Example: null, then
            // AddBounty(5), then AddBounty(3) gives 8. Returns this so calls can be chained.
            Bounty = (Bounty ?? 0) + bounty;

            return this;
        }

        public PlayerTournamentInfoParseData AddPrize(double prize)
        {
            Prize = (Prize ?? 0) + prize;

            return this;
        }
    }
}
