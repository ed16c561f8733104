/*
 * Holds one action as a set of public fields with no logic of its own apart from ToString. The
 * constructor taking ActionParsedData copies the parsed values, and every other field keeps its
 * default until code outside this class sets it. PreviousNonFoldAction, NextPlayersAction and
 * NextVpipedVillainsAction are references to other actions, so the actions of a hand can form
 * linked chains.
 */
using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// A player's action in a hand: what was parsed (nickname, type, amount) and what Hand.Process computes for it
    /// (stacks, pot, effective amounts, possible raises, the players left...)
    /// </summary>
    public partial class ActionInHand
    {
        /// <summary>
        /// The ActionParsedData constructor copies these and IsAllin from the parse; a parsed Type
        /// left null becomes default(ActionTypes), a null Amount becomes 0 and a null IsAllin
        /// becomes false.
        /// </summary>
        public string Nickname;
        public ActionTypes Type;
        public double Amount;
        public Streets Street;
        public bool IsDynamicallyProcessed;

        public string ShortAbbr;
        public string PreviousActionStamp;
        public int IndexOnStreet;
        public Positions Position;

        public bool IsHero;
        public bool IsHeroLeftInHand;
        public bool IsHeroByConfigLeftInHand;
        public bool IsReg;
        public bool IsFish;
        public bool IsFishOrAtLeast2RegsLeft;
        public bool IsRegVsFishAction;
        public bool DoesOnlyUserLeftAsOpponent;
        public bool PostedStraddle;
        public bool IsInPositionToPlayersVpiped;
        public bool IsOutOfPositionToPlayersVpiped;
        public bool IsInPositionToPlayersLeft;
        public bool IsOutOfPositionToPlayersLeft;
        public bool IsRaisePossible;
        public bool IsRaiseNotAllinPossible;
        public bool IsCallAllinPossible;
        public bool IsCallNotAllinPossible;
        public bool IsFirstRaiseActionOnStreet;
        public bool IsFirstRaiseActionOnStreetPossible;
        public bool HadLimpOpportunity;
        public bool NotFoldHappedBefore;
        public bool IsNotFirstIn;
        public bool IsLimp;
        public bool IsAllin;
        public bool IsAlmostAllin;
        public bool IsFirstPlayersActionOnStreet;
        public bool IsLastPlayersActionOnStreet;
        public bool IsLastNotFoldActionOnStreet;

        public byte PlayersLeftInHand;
        /// <summary>
        /// Has no initializer, so it is null on a new action until some code assigns a list.
        /// </summary>
        public List<string> VillainsLeftInHand;

        public double InitialPotOnStreet;
        public double PotBeforeAction;
        public double EffPotBeforeAction;
        public double Stacksize;
        public double StacksizeInBB;
        public double StacksizeInM;
        public double StacksizeToInitialPot;
        public double EffStacksize;
        public double EffStacksizeInBB;
        public double EffStacksizeInM;
        public double EffStacksizeToInitPot;
        public double EffStacksizeToPot;
        public double EffStacksizeToPrevAction;
        public double EffStacksizeAmongVpiped;
        public double EffStacksizeAmongVpipedInBB;
        public double EffStacksizeAmongVpipedInM;
        public double AmountEff;
        public double AmountEffInBB;
        public double AmountEffInM;
        public double AmountToCall;
        public double AmountToEffectiveStack;
        public double AmountToInitialPot;
        public double AmountToPot;
        public double AmountToPrevAction;
        public double BetAmountEff;
        public double InvestmentInHand;

        /// <summary>
        /// Both ranges are created with the action, so neither is null on a freshly built instance,
        /// unlike VillainsLeftInHand.
        /// </summary>
        public Range PossibleRaiseAmountRange = new Range();
        public Range PossibleBetAmountRange = new Range();

        public ActionInHand PreviousNonFoldAction;
        public ActionInHand NextPlayersAction;
        public ActionInHand NextVpipedVillainsAction;

        /// <summary>
        /// A zero or negative Amount and a false IsAllin each interpolate null, which prints as
        /// nothing: Amount 2.5 with IsAllin gives "name abbr 2.5 AI", while Amount 0 without all-in
        /// gives "name abbr " with a trailing space.
        /// </summary>
        public override string ToString() => $"{Nickname} {Type.ToShortAbr()} {(Amount > 0 ? Amount.ToString() : null)}{(IsAllin ? " AI" : null)}";
    }
}
