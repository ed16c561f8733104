using System.Collections.Generic;
using Common;
using Common.CompositeEvents;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.Import
{
	public partial class PreparedFiltersRepository
	{
		/// <summary>
		/// The filters and filter groups that the import builds for a game type (those of its HUD and popup profiles),
		/// kept per game type until the profiles, the filters or the game types change.
		/// </summary>
		public PreparedFiltersRepository()
		{
			_profileForGametypeProvider = Workflow.Get<IProfileForGametypeProvider>();
			_filterCheckProxyProvider = Workflow.Get<FilterCheckProxyProvider>();
			_filterGroupCrossProvider = Workflow.Get<FilterGroupProxyProvider>();
			_filterCrossForGameTypeCache = new List<FilterCrossesForGameType>();
			_filterGroupCrossForGameTypeCache = new List<FilterGroupCrossesForGameType>();
			_filtersGraphForGameTypeCache = new List<FiltersGraphForGameType>();
			// Guards only the graph cache; the two crosses caches are locked on the lists
			// themselves.
			_lokObject = new object();
			// Saving a HUD or popup profile drops only the crosses built from it. Saving a filter
			// drops only the graphs. A game-type change clears all three caches.
			Workflow.EventAggregator.GetEvent<MultiEntitySaved<HudProfile>>().Subscribe(RemoveAfterUpdateHudProfile);
			Workflow.EventAggregator.GetEvent<MultiEntitySaved<PopupProfile>>().Subscribe(RemoveAfterUpdatePopupProfile);
			Workflow.EventAggregator.GetEvent<MultiEntitySaved<Filter>>().Subscribe(RemoveOnFilterChanged);
			Workflow.EventAggregator.GetEvent<SingletonChanged<ConfigGameTypes>>().Subscribe(RemoveOnFiltersChanged);
		}
	}
}
