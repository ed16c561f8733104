namespace ZenreVex.RangeResearch;

public partial class BaseStatsRange
{
    /// <summary>Any VPIP, PFR, their difference and limp (0-100), any number of hands: IsDefault.</summary>
    public BaseStatsRange()
    {
        VpipRange = Common.Range.ZeroTo100;
        PfrRange = Common.Range.ZeroTo100;
        VpipPfrDifference = Common.Range.ZeroTo100;
        LimpRange = Common.Range.ZeroTo100;
        // Unlike the percentage stats capped at 100, the hand count has no upper bound.
        HandsRange = Common.Range.ZeroToInf;
    }
}
