using Common;
using ZenreVex.DataView;

namespace ZenreVex.Hud
{
    public partial class HudMenuLogical
    {
        /// <summary>The HUD's menu over a table; moving it moves the menus of the other HUD windows of the same place.</summary>
        public HudMenuLogical(StatisticsViewContext statisticsViewContext)
        {
            m_StatisticsViewContext = statisticsViewContext;
            // Subscribes to every HudMenuMoved, its own included; OnHudMenuMoved drops its own.
            Workflow.EventAggregator.GetEvent<HudMenuMoved>().Subscribe(OnHudMenuMoved);
        }
    }
}
