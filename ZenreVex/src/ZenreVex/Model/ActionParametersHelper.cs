/*
 * Decodes an action's parameter dictionary into typed fields. Build reads each yes/no parameter
 * with GetBool and each pair of Left/Right bounds with GetRange, and it turns a few
 * lower-bound-only sizes straight into open-ended ranges. The fields hold nothing until Build
 * runs. Build fills them all in one pass from Pars and returns the same helper, so a caller can
 * write new ActionParametersHelper(pars).Build(). A null flag or range means the parameter was
 * absent from Pars, which is different from false or from an unbounded range.
 */
using System;
using System.Collections.Generic;
using ZenreVex.Common;
using JetBrains.Annotations;

namespace ZenreVex.Model
{
    public class ActionParametersHelper : EnumParametersHelper<ActionParameters>

    {
        /// <summary>
        /// Each nullable flag is null when its key is missing from Pars. Otherwise it holds the
        /// result of GetBool's IsAlmostEqual(1) check on the stored number, so a stored 1 gives
        /// true and a stored 0 gives false.
        /// </summary>
        public bool? IsFirstNonFoldActionOnStreet;

        public bool? IsLastNonFoldActionOnStreet;

        public bool? IsInPositionToEveryone;

        public bool? IsFirstPlayersActionOnStreet;

        public bool? IsLastPlayersActionOnStreet;

        public bool? IsHeroByNickname;

        public bool? OnlyAllin;

        public bool? ExcludeAllin;

        public bool? IsReg;
        public bool? IsFish;
        public bool? IsFishOrAtLeast2RegsLeft;
        public bool? IsRaisePossible;
        public bool? IsHeroLeftInHand;
        public bool? IsNotHeroByNickname;
        public bool? IsCallAllinPossible;
        public bool? IsCallNotAllinPossible;
        public bool? IsRaiseNotAllinPossible;
        public bool? IsOutOfPositionToEveryone;
        public bool? IsFirstRaiseOnStreet;

        public bool? IsInPositionPostflopToAllVpiped;
        public bool? IsOutOfPositionPostflopToAllVpiped;
        public bool? IsFirstRaiseOnStreetPossible;
        /// <summary>
        /// This field is not nullable. Build sets it from whether the reg/fish keys are present in
        /// Pars, not from their values.
        /// </summary>
        public bool ContainsRegFishPars;
        public bool? PostedStraddle;
        public bool? NotPostedStraddle;
        public bool? IsLimp;
        public bool? IsNotLimp;
        public bool? HadLimpOpp;

        /// <summary>
        /// Ranges built from a Left/Right key pair are null when neither key is present. Otherwise
        /// a missing Left becomes 0 and a missing Right becomes positive infinity, so
        /// AmountInBBLeft = 2.5 alone gives 2.5 to infinity.
        /// </summary>
        public Range AmountInBBRange;

        /// <summary>
        /// These two are separate ranges read from separate keys. Build converts nothing between
        /// units; it only copies the bounds that the dictionary holds.
        /// </summary>
        public Range AmountToPotRange;
        public Range AmountToInitialPotRange;

        public Range AmountInMRange;
        public Range AmountToPrevActionRange;

        public Range PotBeforeActionRange;

        public Range StacksizeToInitPotRange;
        public Range StacksizeInBBRange;
        public Range StacksizeInMRange;


        public Range EffStacksizeInBBRange;
        public Range EffStacksizeInMRange;

        public Range EffStacksizeToInitPotRange;
        public Range EffStacksizeToPrevActionRange;
        public Range EffStacksizeToPotRange;
        public Range EffStacksizeAmongVpipedInBBRange;
        public Range EffStacksizeAmongVpipedInMRange;

        public Range PossibleCallRangeInBBRange;
        public Range PossibleRaiseRangeInBBRange;
        /// <summary>
        /// Unlike the other ranges, the PossibleBetAmount ranges are never null after Build. Only
        /// their Left key is read, defaulting to 0, and the right bound is always positive
        /// infinity, so Left = 2 gives 2 to infinity and no key at all gives 0 to infinity.
        /// </summary>
        public Range PossibleBetAmountInBBRange;

        public Range PossibleCallRangeInMRange;
        public Range PossibleRaiseRangeInMRange;
        public Range PossibleBetAmountInMRange;

        public Range PossibleCallRangeToPotRange;
        public Range PossibleRaiseRangeToPotRange;
        public Range PossibleBetAmountToPotRange;

        public Range PossibleCallRangeToInitialPotRange;
        /// <summary>
        /// The word order of this name differs from its neighbours, but Build fills it from the
        /// PossibleRaiseRangeToInitialPot Left/Right keys.
        /// </summary>
        public Range RangePossibleRaiseRangeToInitialPot;
        public Range PossibleBetAmountToInitialPotRange;

        public Range PossibleCallRangeToPrevActionRange;
        public Range PossibleRaiseRangeToPrevActionRange;
        public Range PossibleBetAmountToPrevActionRange;

        /// <summary>
        /// These are ordinary Left/Right ranges, so unlike the PossibleBetAmount ranges above they
        /// stay null when neither bound is set.
        /// </summary>
        public Range BetSizeToEffStackRange;
        public Range PossibleCallRangeToEffStacksizeRange;
        public Range PossibleRaiseRangeToEffStacksizeRange;
        public Range PlayersLeftInHandRange;

        /// <summary>
        /// The constructor only hands the dictionary to the base class; every field keeps its
        /// default until Build is called.
        /// </summary>
        public ActionParametersHelper([NotNull] Dictionary<ActionParameters, double> pars) : base(pars)
        {
        }

        /// <summary>
        /// Each call re-reads Pars and overwrites every field, so calling Build again after Pars
        /// changes refreshes the helper. No assignment depends on another field, so the order of
        /// the steps does not matter.
        /// </summary>
        public ActionParametersHelper Build()
        {
            // Each flag reads the key of the same name, so which keys are present in Pars decides
            // which of these fields stay null.
            IsFirstNonFoldActionOnStreet = GetBool(ActionParameters.IsFirstNonFoldActionOnStreet);
            IsLastNonFoldActionOnStreet = GetBool(ActionParameters.IsLastNonFoldActionOnStreet);
            IsInPositionToEveryone = GetBool(ActionParameters.IsInPositionToEveryone);
            IsFirstPlayersActionOnStreet = GetBool(ActionParameters.IsFirstPlayersActionOnStreet);
            IsLastPlayersActionOnStreet = GetBool(ActionParameters.IsLastPlayersActionOnStreet);
            IsHeroByNickname = GetBool(ActionParameters.IsHeroByNickname);
            // OnlyAllin and ExcludeAllin come from separate keys, so each one is null, true or
            // false on its own.
            OnlyAllin = GetBool(ActionParameters.OnlyAllin);

            ExcludeAllin = GetBool(ActionParameters.ExcludeAllin);
            IsReg = GetBool(ActionParameters.IsReg);
            IsFish = GetBool(ActionParameters.IsFish);
            IsFishOrAtLeast2RegsLeft = GetBool(ActionParameters.IsFishOrAtLeast2RegsLeft);
            IsRaisePossible = GetBool(ActionParameters.IsRaisePossible);
            IsHeroLeftInHand = GetBool(ActionParameters.IsHeroLeftInHand);
            IsNotHeroByNickname = GetBool(ActionParameters.IsNotHeroByNickname);
            IsCallAllinPossible = GetBool(ActionParameters.IsCallAllinPossible);
            IsCallNotAllinPossible = GetBool(ActionParameters.IsCallNotAllinPossible);
            IsRaiseNotAllinPossible = GetBool(ActionParameters.IsRaiseNotAllinPossible);
            IsOutOfPositionToEveryone = GetBool(ActionParameters.IsOutOfPositionToEveryone);
            IsFirstRaiseOnStreet = GetBool(ActionParameters.IsFirstRaiseOnStreet);



            IsInPositionPostflopToAllVpiped = GetBool(ActionParameters.IsInPositionPostflopToAllVpiped);
            IsOutOfPositionPostflopToAllVpiped = GetBool(ActionParameters.IsOutOfPositionPostflopToAllVpiped);
            IsFirstRaiseOnStreetPossible = GetBool(ActionParameters.IsFirstRaiseOnStreetPossible);
            // PostedStraddle and NotPostedStraddle are read from two keys rather than derived as
            // one flag and its negation, so either, both or neither can be set.
            PostedStraddle = GetBool(ActionParameters.PostedStraddle);
            NotPostedStraddle = GetBool(ActionParameters.NotPostedStraddle);
            // IsLimp and IsNotLimp are likewise two independent keys.
            IsLimp = GetBool(ActionParameters.IsLimp);
            IsNotLimp = GetBool(ActionParameters.IsNotLimp);
            HadLimpOpp = GetBool(ActionParameters.HadLimpOpp);

            // This equals any of IsReg, IsFish or IsFishOrAtLeast2RegsLeft being non-null after
            // the lines above. For example, Pars holding only IsFish = 0 gives IsFish false but
            // ContainsRegFishPars true.
            ContainsRegFishPars =
                Pars.ContainsKey(ActionParameters.IsReg) ||
                Pars.ContainsKey(ActionParameters.IsFish) ||
                Pars.ContainsKey(ActionParameters.IsFishOrAtLeast2RegsLeft);
            //AmountIn_BB

            AmountInBBRange = GetRange(ActionParameters.AmountInBBLeft, ActionParameters.AmountInBBRight);

            //AmountInPot
            AmountToPotRange = GetRange(ActionParameters.AmountToPotLeft, ActionParameters.AmountToPotRight);

            //AmountInInitialPot
            AmountToInitialPotRange = GetRange(ActionParameters.AmountToInitialPotLeft, ActionParameters.AmountToInitialPotRight);

            //AmountInM
            AmountInMRange = GetRange(ActionParameters.AmountInMLeft, ActionParameters.AmountInMRight);

            //AmountInPrevAction
            AmountToPrevActionRange = GetRange(ActionParameters.AmountToPrevActionLeft, ActionParameters.AmountToPrevActionRight);

            //PotBeforeAction

            PotBeforeActionRange = GetRange(ActionParameters.PotBeforeActionLeft, ActionParameters.PotBeforeActionRight);

            //StacksizeToInitPotRange
            StacksizeToInitPotRange = GetRange(ActionParameters.StacksizeToInitPotLeft, ActionParameters.StacksizeToInitPotRight);

            //StacksizeInBBRange
            StacksizeInBBRange = GetRange(ActionParameters.StacksizeInBBLeft, ActionParameters.StacksizeInBBRight);

            //StacksizeInMRange
            StacksizeInMRange = GetRange(ActionParameters.StacksizeInMLeft, ActionParameters.StacksizeInMRight);

            //EffStacksizeInBBRange
            EffStacksizeInBBRange = GetRange(ActionParameters.EffStacksizeInBBLeft, ActionParameters.EffStacksizeInBBRight);

            //EffStacksizeInMRange
            EffStacksizeInMRange = GetRange(ActionParameters.EffStacksizeInMLeft, ActionParameters.EffStacksizeInMRight);

            //EffStacksizeToInitPotRange
            EffStacksizeToInitPotRange = GetRange(ActionParameters.EffStacksizeToInitPotLeft, ActionParameters.EffStacksizeToInitPotRight);

            //EffStacksizeToPrevActionRange
            EffStacksizeToPrevActionRange = GetRange(ActionParameters.EffStacksizeToPrevActionLeft, ActionParameters.EffStacksizeToPrevActionRight);

            //EffStacksizeToPotRange
            EffStacksizeToPotRange = GetRange(ActionParameters.EffStacksizeToPotLeft, ActionParameters.EffStacksizeToPotRight);

            //EffStacksizeAmongVpipedInBBRange
            EffStacksizeAmongVpipedInBBRange = GetRange(ActionParameters.EffStacksizeAmongVpipedInBBLeft, ActionParameters.EffStacksizeAmongVpipedInBBRight);

            //EffStacksizeAmongVpipedInMRange
            EffStacksizeAmongVpipedInMRange = GetRange(ActionParameters.EffStacksizeAmongVpipedInMLeft, ActionParameters.EffStacksizeAmongVpipedInMRight);

            //PossibleCallRangeInBBRange
            PossibleCallRangeInBBRange = GetRange(ActionParameters.PossibleCallRangeInBBLeft, ActionParameters.PossibleCallRangeInBBRight);

            //PossibleRaiseRangeInBBRange
            PossibleRaiseRangeInBBRange = GetRange(ActionParameters.PossibleRaiseRangeInBBLeft, ActionParameters.PossibleRaiseRangeInBBRight);

            //PossibleBetAmountInBBRange
            PossibleBetAmountInBBRange = new Range(GetDouble(ActionParameters.PossibleBetAmountInBBLeft) ?? 0, double.PositiveInfinity);

            //PossibleCallRangeInMRange
            PossibleCallRangeInMRange = GetRange(ActionParameters.PossibleCallRangeInMLeft, ActionParameters.PossibleCallRangeInMRight);

            //PossibleRaiseRangeInMRange
            PossibleRaiseRangeInMRange = GetRange(ActionParameters.PossibleRaiseRangeInMLeft, ActionParameters.PossibleRaiseRangeInMRight);

            //PossibleBetAmountInMRange
            PossibleBetAmountInMRange = new Range(GetDouble(ActionParameters.PossibleBetAmountInMLeft) ?? 0, double.PositiveInfinity);

            //PossibleCallRangeToPotRange
            PossibleCallRangeToPotRange = GetRange(ActionParameters.PossibleCallRangeToPotLeft, ActionParameters.PossibleCallRangeToPotRight);

            //PossibleRaiseRangeToPotRange
            PossibleRaiseRangeToPotRange = GetRange(ActionParameters.PossibleRaiseRangeToPotLeft, ActionParameters.PossibleRaiseRangeToPotRight);

            //PossibleBetAmountToPotRange
            PossibleBetAmountToPotRange = new Range(GetDouble(ActionParameters.PossibleBetAmountToPotLeft) ?? 0, double.PositiveInfinity);

            //PossibleCallRangeToInitialPotRange
            PossibleCallRangeToInitialPotRange = GetRange(ActionParameters.PossibleCallRangeToInitialPotLeft,
                ActionParameters.PossibleCallRangeToInitialPotRight);

            //PossibleRaiseRangeToInitialPotRange
            RangePossibleRaiseRangeToInitialPot = GetRange(ActionParameters.PossibleRaiseRangeToInitialPotLeft,
                ActionParameters.PossibleRaiseRangeToInitialPotRight);

            //PossibleBetAmountToInitialPotRange
            PossibleBetAmountToInitialPotRange = new Range(GetDouble(ActionParameters.PossibleBetAmountToInitialPotLeft) ?? 0, double.PositiveInfinity);

            //PossibleCallRangeToPrevActionRange
            PossibleCallRangeToPrevActionRange = GetRange(ActionParameters.PossibleCallRangeToPrevActionLeft,
                ActionParameters.PossibleCallRangeToPrevActionRight);

            //PossibleRaiseRangeToPrevActionRange
            PossibleRaiseRangeToPrevActionRange = GetRange(ActionParameters.PossibleRaiseRangeToPrevActionLeft,
                ActionParameters.PossibleRaiseRangeToPrevActionRight);

            //PossibleBetAmountToPrevActionRange
            PossibleBetAmountToPrevActionRange = new Range(GetDouble(ActionParameters.PossibleBetAmountToPrevActionLeft) ?? 0, double.PositiveInfinity);

            //BetSizeToEffStackRange
            BetSizeToEffStackRange = GetRange(ActionParameters.BetSizeToEffStackLeft,
                ActionParameters.BetSizeToEffStackRight);

            //PossibleCallRangeToEffStacksizeRange
            PossibleCallRangeToEffStacksizeRange = GetRange(ActionParameters.PossibleCallRangeToEffStacksizeLeft,
                ActionParameters.PossibleCallRangeToEffStacksizeRight);

            //PossibleRaiseRangeToEffStacksizeRange
            PossibleRaiseRangeToEffStacksizeRange = GetRange(ActionParameters.PossibleRaiseRangeToEffStacksizeLeft,
                ActionParameters.PossibleRaiseRangeToEffStacksizeRight);

            //PlayersLeftInHandRange
            PlayersLeftInHandRange = GetRange(ActionParameters.PlayersLeftInHandLeft,
                ActionParameters.PlayersLeftInHandRight);

            // Returning the helper itself lets construction and Build chain; callers then read the
            // public fields directly.
            return this;
        }
    }
}
