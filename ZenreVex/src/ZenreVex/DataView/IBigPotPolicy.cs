using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>Which hands a hand list marks as a big win or a big loss.</summary>
    public interface IBigPotPolicy
    {
        /// <summary>
        /// The last tournaments report passes BigPotPolicyTournaments for its hand tabs.
        /// </summary>
        bool IsBigWin(ReportHandData reportHandData);

        bool IsBigLoss(ReportHandData reportHandData);
    }
}
