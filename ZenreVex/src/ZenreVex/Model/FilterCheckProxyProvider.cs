/*
 * Each handler ignores the config value it receives and only calls the inherited Clear, so a
 * change to stats-building, bet-sizing, postflop-diagram or board-group settings empties this
 * filter-check proxy provider.
 */
using ZenreVex.Common;
using ZenreVex.Config;
using System.Runtime.CompilerServices;

namespace ZenreVex.Model
{
    public partial class FilterCheckProxyProvider : MultiEntityProxyProvider<Filter, FilterCheckProxy>
    {
        /// <summary>
        /// The config argument is unused; the change itself is what triggers Clear.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnConfigStatsBuildingChanged(ConfigStatsBuilding config)
        {
            Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnConfigBetSizingChanged(ConfigBetSizing config)
        {
            Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnConfigPostflopDiagramChanged(ConfigPostflopDiagram config)
        {
            Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnConfigBoardGroupsChanged(ConfigBoardGroups config)
        {
            Clear();
        }
    }
}
