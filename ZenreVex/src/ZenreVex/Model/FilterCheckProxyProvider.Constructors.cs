using Common;
using Common.CompositeEvents;
using ZenreVex.Config;

namespace ZenreVex.Model
{
    public partial class FilterCheckProxyProvider
    {
        /// <summary>The filters' check proxies, made by FilterCheckProxyConverter; they are made anew once a setting
        /// they are built from (stats building, bet sizing, postflop diagram, board groups) is saved.</summary>
        public FilterCheckProxyProvider() : base(new FilterCheckProxyConverter())
        {
            // Each of these four settings can change any filter's check, so every handler clears
            // the whole cache rather than picking out the proxies it touches.
            Workflow.EventAggregator.GetEvent<SingletonChanged<ConfigStatsBuilding>>().Subscribe(OnConfigStatsBuildingChanged);
            Workflow.EventAggregator.GetEvent<SingletonChanged<ConfigBetSizing>>().Subscribe(OnConfigBetSizingChanged);
            Workflow.EventAggregator.GetEvent<SingletonChanged<ConfigPostflopDiagram>>().Subscribe(OnConfigPostflopDiagramChanged);
            Workflow.EventAggregator.GetEvent<SingletonChanged<ConfigBoardGroups>>().Subscribe(OnConfigBoardGroupsChanged);
        }
    }
}
