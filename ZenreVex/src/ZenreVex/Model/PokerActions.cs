/*
 * Defines the numeric ids of action parameters and a key type for bet-sizing options.
 * ActionParameters runs from 0 to 93 with no gaps. Many numeric measures are split into Left and
 * Right members, such as AmountInBBLeft = 5 and AmountInBBRight = 6. Several yes/no conditions
 * have explicit opposites, such as IsLimp = 90 and IsNotLimp = 91. BetSizingOptionKey combines an
 * action type with a hand stage.
 */
using ZenreVex.Poker;

namespace ZenreVex.Model
{
    /// <summary>
    /// Every member has an explicit value and 0 to 93 has no gaps, so a new member takes 94 rather
    /// than reusing a number.
    /// </summary>
    public enum ActionParameters
    {
        IsFirstNonFoldActionOnStreet        = 0,
        IsLastNonFoldActionOnStreet         = 1,
        IsInPositionToEveryone              = 2,
        IsFirstPlayersActionOnStreet        = 3,
        IsLastPlayersActionOnStreet         = 4,

        AmountInBBLeft                      = 5,
        AmountInBBRight                     = 6,
        AmountToPotLeft                     = 7,
        AmountToPotRight                    = 8,
        AmountToInitialPotLeft              = 9,
        AmountToInitialPotRight             = 10,
        AmountInMLeft                       = 11,
        AmountInMRight                      = 12,
        AmountToPrevActionLeft              = 13,
        AmountToPrevActionRight             = 14,

        /// <summary>
        /// IsHeroByNickname = 15 and its opposite IsNotHeroByNickname = 46 are far apart in the
        /// numbering, so handle both when changing hero checks.
        /// </summary>
        IsHeroByNickname                    = 15,
        PotBeforeActionLeft                 = 16,
        PotBeforeActionRight                = 17,

        StacksizeToInitPotLeft              = 18,
        StacksizeToInitPotRight             = 19,
        StacksizeInBBLeft                   = 20,
        StacksizeInBBRight                  = 21,
        StacksizeInMLeft                    = 22,
        StacksizeInMRight                   = 23,
        EffStacksizeInBBLeft                = 24,
        EffStacksizeInBBRight               = 25,
        EffStacksizeInMLeft                 = 26,
        EffStacksizeInMRight                = 27,
        EffStacksizeToInitPotLeft           = 28,
        EffStacksizeToInitPotRight          = 29,
        EffStacksizeToPrevActionLeft        = 30,
        EffStacksizeToPrevActionRight       = 31,
        EffStacksizeToPotLeft               = 32,
        EffStacksizeToPotRight              = 33,

        /// <summary>
        /// OnlyAllin = 34 and ExcludeAllin = 35 are opposite filters kept as two separate ids.
        /// </summary>
        OnlyAllin                           = 34,

        ExcludeAllin                        = 35,

        IsReg                               = 36,
        IsFish                              = 37,
        IsFishOrAtLeast2RegsLeft            = 38,

        EffStacksizeAmongVpipedInBBLeft      = 39,
        EffStacksizeAmongVpipedInBBRight     = 40,
        EffStacksizeAmongVpipedInMLeft       = 41,
        EffStacksizeAmongVpipedInMRight      = 42,

        ExcludeRegVsFish                     = 43,

        IsRaisePossible                     = 44,
        IsHeroLeftInHand                    = 45,
        IsNotHeroByNickname                 = 46,

        PossibleCallRangeInBBLeft           = 47,
        PossibleCallRangeInBBRight          = 48,
        PossibleRaiseRangeInBBLeft          = 49,
        PossibleRaiseRangeInBBRight         = 50,
        /// <summary>
        /// In each sizing group the bet-amount member has only a Left form, unlike the call and
        /// raise ranges beside it.
        /// </summary>
        PossibleBetAmountInBBLeft           = 51,

        PossibleCallRangeInMLeft            = 52,
        PossibleCallRangeInMRight           = 53,
        PossibleRaiseRangeInMLeft           = 54,
        PossibleRaiseRangeInMRight          = 55,
        PossibleBetAmountInMLeft            = 56,

        PossibleCallRangeToPotLeft          = 57,
        PossibleCallRangeToPotRight         = 58,
        PossibleRaiseRangeToPotLeft         = 59,
        PossibleRaiseRangeToPotRight        = 60,
        PossibleBetAmountToPotLeft          = 61,

        PossibleCallRangeToInitialPotLeft   = 62,
        PossibleCallRangeToInitialPotRight  = 63,
        PossibleRaiseRangeToInitialPotLeft  = 64,
        PossibleRaiseRangeToInitialPotRight = 65,
        PossibleBetAmountToInitialPotLeft   = 66,

        PossibleCallRangeToPrevActionLeft   = 67,
        PossibleCallRangeToPrevActionRight  = 68,
        PossibleRaiseRangeToPrevActionLeft  = 69,
        PossibleRaiseRangeToPrevActionRight = 70,
        PossibleBetAmountToPrevActionLeft   = 71,

        /// <summary>
        /// The call case is split by all-in into two ids, while raises have IsRaiseNotAllinPossible
        /// here and the general IsRaisePossible at 44.
        /// </summary>
        IsCallAllinPossible                 = 72,
        IsCallNotAllinPossible              = 73,
        IsRaiseNotAllinPossible             = 74,
        IsOutOfPositionToEveryone           = 75,

        BetSizeToEffStackLeft               = 76,
        BetSizeToEffStackRight              = 77,

        IsFirstRaiseOnStreet                = 78,

        IsInPositionPostflopToAllVpiped     = 79,
        IsOutOfPositionPostflopToAllVpiped  = 80,

        IsFirstRaiseOnStreetPossible        = 81,

        PossibleCallRangeToEffStacksizeLeft   = 82,
        PossibleCallRangeToEffStacksizeRight  = 83,
        PossibleRaiseRangeToEffStacksizeLeft  = 84,
        PossibleRaiseRangeToEffStacksizeRight = 85,

        PlayersLeftInHandLeft               = 86,
        PlayersLeftInHandRight              = 87,

        PostedStraddle      = 88,
        NotPostedStraddle   = 89,

        IsLimp              = 90,
        IsNotLimp           = 91,
        HadLimpOpp          = 92,
        IsLastInRoundActionOnStreet = 93,

    }

    /// <summary>
    /// A value key of action type and hand stage; as a struct, default equality compares both
    /// fields, so two keys with the same pair are equal.
    /// </summary>
    public struct BetSizingOptionKey
    {
        public ActionTypes ActionType;
        public HandStage HandStage;
    }
}
