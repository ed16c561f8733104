/*
 * Holds one player's record for a single poker hand: seat, cards, stack measures, blind and ante
 * posts, per-street actions and results. Properties carry Initial, Dynamic or Final tags, and the
 * logging methods pass one of those attribute types to the session, so each stage of the hand can
 * be logged on its own. FromParsedData and FromPlayerInfoLive build a record from hand-history
 * data or live seat data. FillBlinds then works out the ante and blind actually posted from the
 * starting stack and flags a preflop all-in when the stack runs short. Equality against a string
 * compares only the nickname.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;
using JalriVo;

namespace ZenreVex.ParseAndProcess
{
    public partial class PlayerInHand : IEquatable<string>
    {
        #region Properties

        [Initial]
        public string Nickname { get; set; }

        /// <summary>
        /// True exactly when PocketCards is set; FromPlayerInfoLive leaves it null when the live
        /// seat has no cards.
        /// </summary>
        [Initial]
        public bool IsCardsKnown => PocketCards != null;

        [Final]
        public bool WentToSd { get; set; }

        [Initial]
        public PocketCards PocketCards { get; set; }

        /// <summary>
        /// Base for StacksizeDynamic and for the caps in FillBlinds, so it must be set before
        /// either is used.
        /// </summary>
        [Initial]
        public double InitialStacksize { get; set; }

        [Initial]
        public double InitialStacksizeInBB { get; set; }

        [Initial]
        public double InitialStacksizeInM { get; set; }

        [Initial]
        public double EffInitialStacksize { get; set; }

        [Initial]
        public double EffInitialStacksizeInBB { get; set; }

        [Initial]
        public double EffInitialStacksizeInM { get; set; }

        [Initial]
        public double StacksizeOnHandsEnd { get; set; }

        [Initial]
        public double EffInitialStackVsHero { get; set; }

        [Initial]
        public double EffInitialStackVsHeroInBB { get; set; }

        [Initial]
        public double EffInitialStackVsHeroInM { get; set; }

        [Initial]
        public double EffStackAmongNextPlayers { get; set; }
        [Initial]
        public double EffStackAmongNextPlayersInBB { get; set; }
        [Initial]
        public double EffStackAmongNextPlayersInM { get; set; }

        [Final]
        public Positions EstimatedPositionInNextHand { get; set; }

        /// <summary>
        /// Computed from the invested amount, e.g. 100 start and 35 invested gives 65; it has no
        /// stage tag, so the attribute-based logs skip it.
        /// </summary>
        public double StacksizeDynamic => this.InitialStacksize - this.InvestmentInHand;

        /// <summary>
        /// These three are public fields, not properties, though they carry the same Dynamic tag.
        /// </summary>
        [Dynamic]
        public double StacksizeInBBDynamic;
        [Dynamic]
        public double EffStacksizeInBBDynamic;
        [Dynamic]
        public double? EffStacksizeVsHeroInBBDynamic;

        [Dynamic]
        public double UncalledBet { get; set; }

        [Dynamic]
        public bool DidVpip { get; set; }

        [Dynamic]
        public bool FoldedBeforeShowdown { get; set; }

        [Initial]
        public Positions Position { get; set; }

        [Initial]
        public int SeatNmb { get; set; }

        [Initial]
        public int PositionIndex { get; set; }

        [Initial]
        public int PreflopCardsNmb { get; set; }

        [Dynamic]
        public Streets LastActionStreet { get; set; }

        [Dynamic]
        public Streets LastSeenStreet { get; set; }

        /// <summary>
        /// Not created here; GetActionStamp reads it directly, so it must be assigned first.
        /// </summary>
        [Dynamic]
        public Dictionary<Streets, string> ActionStamps { get; set; }

        [Final]
        public bool IsWinner { get; set; }

        [Initial]
        public bool IsHero { get; set; }

        [Initial]
        public bool IsInPositionToHeroInNextHand { get; set; }

        [Final]
        public bool IsInPosistionToHeroPreflopNextHand { get; set; }

        [Initial]
        public bool IsReg { get; set; }

        [Dynamic]
        public bool SawFlop { get; set; }

        [Dynamic]
        public int BetRaiseCount { get; set; }

        [Dynamic]
        public int CallCount { get; set; }

        [Dynamic]
        public int CallFoldCount { get; set; }

        [Initial]
        public bool IsInPositionToHero { get; set; }

        [Initial]
        public bool IsInPosistionToHeroPreflop { get; set; }

        [Initial]
        public bool IsSittingOut { get; set; }

        [Initial]
        public bool PostedBigBlindFirst { get; set; }

        [Initial]
        public bool PostedSmallBlindFirst { get; set; }

        [Initial]
        public bool PostedBigBlindOutOfQueue { get; set; }

        [Initial]
        public bool PostedSmallBlindOutOfQueue { get; set; }

        [Initial]
        public double PostedBigBlindAmount { get; set; }

        [Initial]
        public double PostedSmallBlindAmount { get; set; }

        [Initial]
        public double PostedAnteAmount { get; set; }

        [Final]
        public double ReturnedBet { get; set; }

        [Final]
        public double EstimatedInitialStackInNextHand { get; set; }
        [Final]
        public double EstimatedInitialStackInNextHandInBB { get; set; }
        [Final]
        public double EstimatedInitialStackInNextHandInM { get; set; }

        [Final]
        public double EstimatedEffInitialStackInNextHand { get; set; }
        [Final]
        public double EstimatedEffInitialStackInNextHandInBB { get; set; }
        [Final]
        public double EstimatedEffInitialStackInNextHandInM { get; set; }

        [Dynamic]
        public double? EffStackOnFirstAction { get; set; }

        [Dynamic]
        public double? EffStackAmongVpipedOnFirstAction { get; set; }

        [Dynamic]
        public bool IsFolded { get; set; }

        [Dynamic]
        public bool OpenRaisedPreflop { get; set; }

        [Dynamic]
        public bool CalledOpenRaisePreflop { get; set; }

        [Dynamic]
        public bool Did3betPreflop { get; set; }

        [Dynamic]
        public bool Called3betPreflop { get; set; }

        [Dynamic]
        public bool WasHuOnFlop { get; set; }

        [Final]
        public double AmountWonInHand { get; set; }

        [Final]
        public double AmountWonFromHero { get; set; }

        [Dynamic]
        public double InvestmentInHand { get; set; }

        /// <summary>
        /// Takes the uncalled part back out of the investment, e.g. 50 invested with 20 returned
        /// gives 30.
        /// </summary>
        public double EffInvestmentInHand => this.InvestmentInHand - this.ReturnedBet;

        [Final]
        public double? AllInEvInHand { get; set; }
        [Final]
        public double AllInEvDiff { get; set; }

        [Final]
        public double RakePaid { get; set; }

        [Final]
        public double PotWonAtSd { get; set; }

        [Final]
        public double MaxPotToWin { get; set; }

        [Final]
        public double? WinAllInChance { get; set; }

        [Initial]
        public bool IsFirstToActInHand;

        [Final]
        public Streets? AllinStreet { get; set; }
        /// <summary>
        /// Turns true once AllinStreet has a value, which FillBlinds sets when the ante or a blind
        /// could not be posted in full.
        /// </summary>
        public bool IsAllin => AllinStreet.HasValue;
        /// <summary>
        /// Has no stage tag, so none of the tagged log methods include it.
        /// </summary>
        public Streets? AlmostAllinStreet { get; set; }

        [Final]
        public PlayerHandTournamentInfo TournamentInfo { get; set; }

        [Dynamic]
        public PreflopActionRows PreflopActionRow { get; set; }
        [Dynamic]
        public PostflopActionRows FlopActionRow { get; set; }
        [Dynamic]
        public PostflopActionRows TurnActionRow { get; set; }
        [Dynamic]
        public PostflopActionRows RiverActionRow { get; set; }

        [Dynamic]
        public PreflopActionFacing PreflopActionFacing { get; set; }

        [Dynamic]
        public bool IsInPositionFlop { get; set; }
        [Dynamic]
        public bool IsOutOfPositionFlop { get; set; }

        /// <summary>
        /// Untagged; only LogFullObject would show it.
        /// </summary>
        public BaseStats BaseStats { get; set; }

        [Initial]
        public bool IsDealer { get; set; }

        [Initial]
        public bool PostedStraddle { get; set; }

        #endregion Properties

        /// <summary>
        /// Nullable parsed values fall back to 0 or false. Stack measures in BB and M, positions
        /// and action rows are left at their defaults by this method.
        /// </summary>
        public static PlayerInHand FromParsedData(PlayerParsedData data)
        {
            var playerInHand = new PlayerInHand
            {
                Nickname = data.Nickname,
                InitialStacksize = data.Stacksize,
                SeatNmb = data.SeatNmb,
                PocketCards = data.PocketCards,
                IsHero = data.IsHero,
                ReturnedBet = data.ReturnedBet ?? 0,
                IsSittingOut = data.IsSittingOut ?? false,
                PostedSmallBlindFirst = data.PostedSmallBlind ?? false,
                PostedBigBlindFirst = data.PostedBigBlind ?? false,
                PostedBigBlindOutOfQueue = data.PostedBigBlindOutOfQueue ?? false,
                PostedSmallBlindOutOfQueue = data.PostedSmallBlindOutOfQueue ?? false,
                PostedStraddle = data.PostedStraddle,
                PotWonAtSd = data.PotWonAtSd ?? 0,
                TournamentInfo = PlayerHandTournamentInfo.FromParsedData(data.TournamentInfo),
                AmountWonInHand = data.AmountWon ?? 0.0
            };

            return playerInHand;
        }

        /// <summary>
        /// Wraps the live cards in a new PocketCards, or keeps null. Unlike the parsed path it sets
        /// IsDealer, while ReturnedBet, PotWonAtSd, AmountWonInHand and TournamentInfo stay at
        /// their defaults.
        /// </summary>
        public static PlayerInHand FromPlayerInfoLive(PlayerSeatInfoLive info)
        {
            var playerInHand = new PlayerInHand
            {
                Nickname = info.Nickname,
                InitialStacksize = info.Stacksize,
                SeatNmb = info.SeatNmb,
                PocketCards = info.PocketCards != null ? new PocketCards(info.PocketCards) : null,
                IsHero = info.IsHero,
                PostedBigBlindFirst = info.PostedBigBlind,
                PostedSmallBlindFirst = info.PostedSmallBlind,
                PostedBigBlindOutOfQueue = info.PostedBigBlindOutOfQueue,
                PostedSmallBlindOutOfQueue = info.PostedSmallBlindOutOfQueue,
                PostedStraddle = info.PostedStraddle,
                IsDealer = info.IsDealer
            };

            return playerInHand;
        }

        /// <summary>
        /// Null when the pocket cards are unknown.
        /// </summary>
        [Initial]
        public List<Card> ListCards => PocketCards?.ListCards;
        /// <summary>
        /// True if any of the four blind flags is set, whether the blind was posted in turn or out
        /// of queue.
        /// </summary>
        public bool PostedAnyBlind => PostedSmallBlindFirst || PostedBigBlindFirst
                                      || PostedSmallBlindOutOfQueue || PostedBigBlindOutOfQueue;

        /// <summary>
        /// TryGetValue leaves stamp null for a street with no entry, so the method returns null
        /// instead of throwing. A null ActionStamps would still throw.
        /// </summary>
        public string GetActionStamp(Streets street)
        {
            ActionStamps.TryGetValue(street, out var stamp);
            return stamp;
        }

        public void LogInitialState(Gurock.SmartInspect.Session ses)
        {
            // The initial snapshot is logged under the nickname plus "[Initial]", while the
            // dynamic and final snapshots use the bare nickname.
            ses.LogObjectByAttrtibutes(Nickname + "[Initial]", this, typeof(InitialAttribute));
        }

        public void LogDynamicState(Gurock.SmartInspect.Session ses)
        {
            ses.LogObjectByAttrtibutes(Nickname, this, typeof(DynamicAttribute));
        }

        public void LogFinalState(Gurock.SmartInspect.Session ses)
        {
            ses.LogObjectByAttrtibutes(Nickname, this, typeof(FinalAttribute));
        }

        public void LogFullObject(Session ses)
        {
            // Logs every member regardless of tag, including the untagged ones.
            ses.LogObject(Nickname, this);
        }

        public bool Equals(string other)
        {
            // Uses string ==, which is ordinal and case-sensitive; a null argument matches only a
            // null Nickname.
            return other == this.Nickname;
        }

        public override string ToString()
        {
            // Returns the nickname, so the object shows as the player's name wherever it is turned
            // into text.
            return Nickname;
        }

        /// <summary>
        /// Posted blind size can be different if short-stack hits
        /// </summary>
        public void FillBlinds(double sbAmount, double bbAmount, double ante)
        {
            // The stack left for a blind after the ante, never below zero, e.g. stack 3 with ante
            // 1 leaves 2.
            var prevAmountOnAction = Math.Max(0, this.InitialStacksize - ante);

            // Caps the ante at the whole stack. The 0.01 margin keeps floating-point rounding from
            // flagging an all-in, e.g. stack 0.5 against ante 1 posts 0.5, is 0.5 short, and so is
            // all-in preflop.
            this.PostedAnteAmount = Math.Min(ante, this.InitialStacksize);
            if (ante - this.PostedAnteAmount > 0.01)
                this.AllinStreet = Streets.Preflop;

            // The big blind is checked first, so a player with both flags only gets a big-blind
            // amount. The out-of-queue flags are not read here. Example: stack 2.5, ante 1, bb 2
            // gives 1.5 left, 1.5 posted, 0.5 short, so all-in preflop.
            if (this.PostedBigBlindFirst)
            {
                this.PostedBigBlindAmount = Math.Min(bbAmount, prevAmountOnAction);
                if (bbAmount - this.PostedBigBlindAmount > 0.01)
                    this.AllinStreet = Streets.Preflop;
            }
            else if (this.PostedSmallBlindFirst)
            {
                // Same capping for the small blind against the stack left after the ante, e.g.
                // stack 1.2, ante 1, sb 0.5 posts 0.2 and goes all-in.
                this.PostedSmallBlindAmount = Math.Min(sbAmount, prevAmountOnAction);
                if (sbAmount - this.PostedSmallBlindAmount > 0.01)
                    this.AllinStreet = Streets.Preflop;
            }
        }
    }
}
