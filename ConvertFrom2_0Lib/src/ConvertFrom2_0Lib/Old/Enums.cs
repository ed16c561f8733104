namespace ConvertFrom2_0Lib.Old;

using System;

/// <summary>
/// The parameters of an action in a filter of version 2.0. They are the current ones (read by name) but for the first
/// and last actions on a street, which 2.0 named otherwise and the converter maps one by one.
/// </summary>
public enum ActionParameters
{
    /// <summary>
    /// The numbers are the ones 2.0 wrote to the files, so keep each value as it is. A parameter
    /// ending in Left is a lower bound and its Right partner is an upper bound, where -1 means no
    /// upper bound.
    /// </summary>
    IsFirstOnStreet = 0,
    IsLastOnStreet = 1,
    IsInPositionToEveryone = 2,
    IsFirstHerosActionOnStreet = 3,
    IsLastHerosActionOnStreet = 4,
    AmountInBBLeft = 5,
    AmountInBBRight = 6,
    AmountToPotLeft = 7,
    AmountToPotRight = 8,
    AmountToInitialPotLeft = 9,
    AmountToInitialPotRight = 10,
    AmountInMLeft = 11,
    AmountInMRight = 12,
    AmountToPrevActionLeft = 13,
    AmountToPrevActionRight = 14,
    IsHeroByNickname = 15,
    PotBeforeActionLeft = 16,
    PotBeforeActionRight = 17,
    StacksizeToInitPotLeft = 18,
    StacksizeToInitPotRight = 19,
    StacksizeInBBLeft = 20,
    StacksizeInBBRight = 21,
    StacksizeInMLeft = 22,
    StacksizeInMRight = 23,
    EffStacksizeInBBLeft = 24,
    EffStacksizeInBBRight = 25,
    EffStacksizeInMLeft = 26,
    EffStacksizeInMRight = 27,
    EffStacksizeToInitPotLeft = 28,
    EffStacksizeToInitPotRight = 29,
    EffStacksizeToPrevActionLeft = 30,
    EffStacksizeToPrevActionRight = 31,
    EffStacksizeToPotLeft = 32,
    EffStacksizeToPotRight = 33,
    /// <summary>
    /// These flags take a number like the bounds do, since every parameter is stored as a double in
    /// ActionInFilter.Pars.
    /// </summary>
    OnlyAllin = 34,
    ExcludeAllin = 35,
    IsReg = 36,
    IsFish = 37,
    IsFishOrAtLeast2RegsLeft = 38,
    EffStacksizeAmongVpipedInBBLeft = 39,
    EffStacksizeAmongVpipedInBBRight = 40,
    EffStacksizeAmongVpipedInMLeft = 41,
    EffStacksizeAmongVpipedInMRight = 42,
    ExcludeRegVsFish = 43,
    IsRaisePossible = 44,
    IsHeroLeftInHand = 45,
    IsNotHeroByNickname = 46,
    PossibleCallRangeInBBLeft = 47,
    PossibleCallRangeInBBRight = 48,
    PossibleRaiseRangeInBBLeft = 49,
    PossibleRaiseRangeInBBRight = 50,
    PossibleBetAmountInBBLeft = 51,
    PossibleCallRangeInMLeft = 52,
    PossibleCallRangeInMRight = 53,
    PossibleRaiseRangeInMLeft = 54,
    PossibleRaiseRangeInMRight = 55,
    PossibleBetAmountInMLeft = 56,
    PossibleCallRangeToPotLeft = 57,
    PossibleCallRangeToPotRight = 58,
    PossibleRaiseRangeToPotLeft = 59,
    PossibleRaiseRangeToPotRight = 60,
    PossibleBetAmountToPotLeft = 61,
    PossibleCallRangeToInitialPotLeft = 62,
    PossibleCallRangeToInitialPotRight = 63,
    PossibleRaiseRangeToInitialPotLeft = 64,
    PossibleRaiseRangeToInitialPotRight = 65,
    PossibleBetAmountToInitialPotLeft = 66,
    PossibleCallRangeToPrevActionLeft = 67,
    PossibleCallRangeToPrevActionRight = 68,
    PossibleRaiseRangeToPrevActionLeft = 69,
    PossibleRaiseRangeToPrevActionRight = 70,
    PossibleBetAmountToPrevActionLeft = 71,
    IsCallAllinPossible = 72,
    IsCallNotAllinPossible = 73,
    IsRaiseNotAllinPossible = 74,
    IsOutOfPositionToEveryone = 75,
    BetSizeToEffStackLeft = 76,
    BetSizeToEffStackRight = 77,
    IsFirstRaiseOnStreet = 78,
    IsInPositionPostflopToAllVpiped = 79,
    IsOutOfPositionPostflopToAllVpiped = 80,
    IsFirstRaiseOnStreetPossible = 81,
    PossibleCallRangeToEffStacksizeLeft = 82,
    PossibleCallRangeToEffStacksizeRight = 83,
    PossibleRaiseRangeToEffStacksizeLeft = 84,
    PossibleRaiseRangeToEffStacksizeRight = 85,
    PlayersLeftInHandLeft = 86,
    PlayersLeftInHandRight = 87,
    PostedStraddle = 88,
    NotPostedStraddle = 89,
    IsLimp = 90,
    IsNotLimp = 91,
    HadLimpOpp = 92,
    IsLastInRoundOnStreet = 93,
}

/// <summary>
/// The hand options of a filter of version 2.0, named as the current ones (the converter reads them by name).
/// </summary>
public enum HandOptionParameters
{
    /// <summary>
    /// The stored numbers must stay as they are. The Left and Right pairs are a lower and an upper
    /// bound.
    /// </summary>
    BBLeft = 0,
    BBRight = 1,
    HeroOnBb = 2,
    HeroOnSB = 3,
    HeroOnSBOrBB = 4,
    ChipsumLeft = 5,
    ChipsumRight = 6,
    PlayersInHandLeft = 7,
    PlayersInHandRight = 8,
    IsZoom = 9,
    AnteLeft = 10,
    AnteRight = 11,
    FishOnBB = 12,
    FishOnSB = 13,
    FishOnSBorBB = 14,
    RegsOnBlinds = 15,
    SomebodyPostedBlindsOutOfQueue = 16,
    PlayersPosition = 17,
    BBHiddenRight = 18,
    BuyInHiddenRight = 19,
    HasStraddle = 20,
    HasNoStraddle = 21,
    HeroOnStraddle = 22,
    IsFishOnStraddle = 23,
    IsRegOnStraddle = 24,
}

/// <summary>
/// The made hands and draws of version 2.0: the current ones (read by name), and two pairs or trips in one value,
/// which the current version splits.
/// </summary>
[Flags]
public enum HandValues : ulong
{
    /// <summary>
    /// This is a bit mask, so a cell may allow several hand values at once; None allows none. The
    /// bit positions are the ones 2.0 wrote, and moving one would misread the old masks.
    /// </summary>
    None = 0,
    Air = 1UL << 0,
    Ahigh = 1UL << 1,
    Khigh = 1UL << 2,
    Qhigh = 1UL << 3,
    J2High = 1UL << 4,
    AirWithTwoOvercards = 1UL << 5,
    AirWithOneOvercard = 1UL << 6,
    AirWithNoOvercards = 1UL << 7,
    TopPair = 1UL << 8,
    MiddlePair = 1UL << 9,
    LowPair = 1UL << 10,
    TopPairTopKicker = 1UL << 11,
    TopPairSecondKicker = 1UL << 12,
    TopPairThirdOrLessKicker = 1UL << 13,
    MiddlePairTopKicker = 1UL << 14,
    OverPair = 1UL << 15,
    PocketMiddlePair = 1UL << 16,
    PocketLowPair = 1UL << 17,
    TwoPairs = 1UL << 18,
    Straight = 1UL << 19,
    Flush = 1UL << 20,
    FullHouseOrQuads = 1UL << 21,
    ComboDrawWithPair = 1UL << 22,
    ComboDrawWithoutPair = 1UL << 23,
    FlushDraw = 1UL << 24,
    StraightDraw = 1UL << 25,
    AhighFlushDraw = 1UL << 26,
    Gutshot = 1UL << 27,
    BackdoorFlushDraw = 1UL << 28,
    /// <summary>
    /// One 2.0 bit covers both two pairs and trips; the current version has a value for each.
    /// </summary>
    TwoPairOrTrips = 1UL << 29,
}

/// <summary>
/// The flop textures of version 2.0: the current ones but for the ranks of the first, second and third card,
/// which 2.0 took in classes (Q-J, T-8, 9-8) where the current version has one value a rank.
/// </summary>
[Flags]
public enum FlopBoard : ulong
{
    /// <summary>
    /// This is a bit mask of board textures. Keep the bit positions as 2.0 wrote them.
    /// </summary>
    None = 0,
    ThreeOnBoard = 1UL << 0,
    BoardPairedAboveThirdCard = 1UL << 1,
    BoardPairedBelowThirdCard = 1UL << 2,
    AllThreeCardsOfOneSuit = 1UL << 3,
    ExactlyTwoCardsOfOneSuit = 1UL << 4,
    AllThreeCardsOfDifferrentSuit = 1UL << 5,
    AllThreeCardsInARow = 1UL << 6,
    CardsAreInARow1Gap = 1UL << 7,
    CardsAreInARow2Gap = 1UL << 8,
    AnyTwoCardsAreConnected = 1UL << 9,
    TwoCardsAreGapped = 1UL << 10,
    /// <summary>
    /// The rank flags stand for classes of ranks. For example, HighCardQJ covers a queen or a jack
    /// as the highest card, where the current version has one value for each rank.
    /// </summary>
    HighCardA = 1UL << 11,
    HighCardK = 1UL << 12,
    HighCardQJ = 1UL << 13,
    HighCardT8 = 1UL << 14,
    HighCard98 = 1UL << 15,
    HighCard72 = 1UL << 16,
    SecondCardK = 1UL << 17,
    SecondCardQJ = 1UL << 18,
    SecondCardT8 = 1UL << 19,
    SecondCard98 = 1UL << 20,
    SecondCard72 = 1UL << 21,
    /// <summary>
    /// The third card has only three classes here, unlike the first and second cards.
    /// </summary>
    ThirdCardQJ = 1UL << 22,
    ThirdCardT8 = 1UL << 23,
    ThirdCard72 = 1UL << 24,
}

/// <summary>
/// The turn textures of version 2.0: the current ones but for the rank of the turn card, which 2.0 took in three classes
/// (an ace, king to jack, ten or lower).
/// </summary>
[Flags]
public enum TurnBoard : ulong
{
    /// <summary>
    /// This is a bit mask; the bit positions are the ones 2.0 wrote. The pattern names such as xxyz
    /// stand as 2.0 named them.
    /// </summary>
    None = 0,
    xxyz = 1UL << 0,
    xxyy = 1UL << 1,
    xxxy = 1UL << 2,
    xxxx = 1UL << 3,
    AllFourCardsOfOneSuit = 1UL << 4,
    TurnIsTheThirdCardOfSuit = 1UL << 5,
    FourDifferentSuitOnBoard = 1UL << 6,
    AllFourCardsInRow = 1UL << 7,
    AllFourCardsInRowWithGap = 1UL << 8,
    TurnIsAnOverCard = 1UL << 9,
    AtLeast2CardsWith1Gap = 1UL << 10,
    /// <summary>
    /// These three flags are the rank classes of the turn card; a mask may hold more than one of
    /// them.
    /// </summary>
    A = 1UL << 11,
    KJ = 1UL << 12,
    TLower = 1UL << 13,
}

/// <summary>
/// The river textures of version 2.0: the current ones but for the rank of the river card, which 2.0 took in three classes
/// (an ace, king to jack, ten or lower).
/// </summary>
[Flags]
public enum RiverBoard : ulong
{
    /// <summary>
    /// This is a bit mask with the same rule: keep every bit where 2.0 put it.
    /// </summary>
    None = 0,
    xxyyz = 1UL << 0,
    xxxyz = 1UL << 1,
    xxxyy = 1UL << 2,
    xxxxy = 1UL << 3,
    FiveFlushCardOnBoard = 1UL << 4,
    FourFlushCardsOnBoard = 1UL << 5,
    ThirdCardToFlush = 1UL << 6,
    StraightOnBoard = 1UL << 7,
    FourCardInRowWith1Gap = 1UL << 8,
    RiverIsOvercard = 1UL << 9,
    /// <summary>
    /// These are the rank classes of the river card, as on the turn.
    /// </summary>
    A = 1UL << 10,
    KJ = 1UL << 11,
    TLower = 1UL << 12,
}
