namespace ZenreVex.Hud.Controls
{
    using global::Common;
    using DataView;
    using Entities;
    using Helpers;

    public partial class ShowdownHudSeatViewLogical
    {
        /// <summary>A player's showdown cards and all-in equity at his seat; it moves with the other HUD windows of the same place.</summary>
        public ShowdownHudSeatViewLogical(int seatNmb, StatisticsViewContext context, HudDeltaParams hudDeltaParams, ShowdownSeatHudInfo showdownSeatHudInfo)
        {
            this.seatNmb = seatNmb;
            this.context = context;
            HudDeltaParams = hudDeltaParams;
            this.showdownSeatHudInfo = showdownSeatHudInfo;
            // Every seat view hears the moves of all seat views and follows only those with equal
            // HudDeltaParams.
            Workflow.EventAggregator.GetEvent<ShowdownSeatViewMoved>().Subscribe(OnEvent_MovedIt);
        }
    }
}
