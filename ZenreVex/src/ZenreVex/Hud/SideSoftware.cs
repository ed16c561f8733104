/*
 * Lists eleven third-party tools and caption styles; values run implicitly from StarsHelper = 0 to
 * TableOptimizer = 10, so reordering renumbers them.
 */
namespace ZenreVex.Hud
{
    public enum SideSoftware
    {
        StarsHelper,
        PartyCaption,
        IPokerTools,
        PacificCaption,
        PacificCaption2,
        FullTiltCaption,
        SessionLord,
        StarsCaption,
        WPNTools,
        MPNTools,
        TableOptimizer
    }
}
