/*
 * Defines hand-option parameter ids and the hand-value flags. HandOptionParameters gives every
 * member an explicit value from 0 to 24, several of them in Left/Right pairs such as BBLeft and
 * BBRight. HandValues is a ulong flags enum marked as a protobuf contract, so one value can carry
 * several made-hand and draw flags, for example TopPair | FlushDraw = 256 + 16777216 = 16777472.
 */
using System;

namespace ZenreVex.Model
{
    /// <summary>
    /// Values are explicit and run from 0 to 24 with no gaps, so a new member takes 25 rather than
    /// reusing a number.
    /// </summary>
    public enum HandOptionParameters
    {
        BBLeft                      = 0,
        BBRight                     = 1,
        HeroOnBb                    = 2,
        HeroOnSB                    = 3,
        HeroOnSBOrBB                = 4,
        ChipsumLeft                 = 5,
        ChipsumRight                = 6,
        PlayersInHandLeft           = 7,
        PlayersInHandRight          = 8,
        IsZoom                      = 9,
        AnteLeft                    = 10,
        AnteRight                   = 11,
        FishOnBB                    = 12,
        FishOnSB                    = 13,
        FishOnSBorBB                = 14,
        RegsOnBlinds                = 15,
        SomebodyPostedBlindsOutOfQueue = 16,
        PlayersPosition             = 17,
        BBHiddenRight               = 18,
        BuyInHiddenRight            = 19,
        HasStraddle                 = 20,
        HasNoStraddle               = 21,
        HeroOnStraddle              = 22,
        IsFishOnStraddle            = 23,
        IsRegOnStraddle             = 24,
    }

    [Flags]
    [ProtoBuf.ProtoContract]
    public enum HandValues : ulong
    {
        /// <summary>
        /// None is 0 and matches nothing under a bitwise AND, so check it by equality.
        /// </summary>
        None = 0,
        Air                                = 1,
        Ahigh                              = 2,
        Khigh                              = 4,
        Qhigh                              = 8,
        J2High                             = 16,
        AirWithTwoOvercards                = 32,
        AirWithOneOvercard                 = 64,
        AirWithNoOvercards                 = 128,
        /// <summary>
        /// TopPair, MiddlePair and LowPair sit at bits 8, 9 and 10.
        /// </summary>
        TopPair                            = 256,
        MiddlePair                         = 512,
        LowPair                            = 1024,
        TopPairTopKicker                   = 2048,
        TopPairSecondKicker                = 4096,
        TopPairThirdOrLessKicker           = 8192,
        MiddlePairTopKicker                = 16384,
        OverPair                           = 32768,
        PocketMiddlePair                   = 65536,
        PocketLowPair                      = 131072,
        TwoPairs                           = 262144,
        Straight                           = 524288,
        Flush                              = 1048576,
        FullHouseOrQuads                   = 2097152,
        ComboDrawWithPair                  = 4194304,
        ComboDrawWithoutPair               = 8388608,
        FlushDraw                          = 16777216,
        StraightDraw                       = 33554432,
        AhighFlushDraw                     = 67108864,
        Gutshot                            = 134217728,
        BackdoorFlushDraw                  = 268435456,
        /// <summary>
        /// Trips is 2^34 and Set is 2^35, while BackdoorFlushDraw is 2^28, so bits 29 to 33 are
        /// unused; both values need the ulong base.
        /// </summary>
        Trips                              = 17179869184,
        Set                                = 34359738368,
    }
}
