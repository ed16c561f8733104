/*
 * Preflop situations, implicitly numbered 0 to 10; AllFoldedToStraddle comes last, after Other, as
 * 10.
 */
namespace ZenreVex.Poker
{

    public enum PreflopActionFacing
    {
        Unopened,
        OneLimper,
        TwoOrMoreLimpers,
        AllFoldedToBB,
        BlindPostersOutOfQueue,
        OneRaise,
        RaiseAndOneCall,
        RaiseAndTwoOrMoreCalls,
        TwoRaises,
        Other,
        AllFoldedToStraddle,
    }
}
