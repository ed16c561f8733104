/*
 * Keeps a shared list of filter view models in the order they were last selected, updated by a
 * static subscription to the selection-changed event.
 */
using System.Collections.Generic;
using Common;
using ZenreVex.Common;

namespace ZenreVex.FilterEditor
{
	public class ViewedFiltersProvider
	{
		public static List<FilterViewModel> ViewedFilters;

		static ViewedFiltersProvider()
		{
			ViewedFilters = new List<FilterViewModel>();
			Workflow.EventAggregator.GetEvent<SelectedItemChangedInItemsPool<FilterViewModel>>()
				.Subscribe(obj =>
				{
					// Removing before adding moves a reselected filter to the end instead of
					// listing it twice.
					ViewedFilters.RemoveIfExists(obj);
					ViewedFilters.Add(obj);
				});
		}
	}

	public class ViewedMultiEntitiesProvider<T>
	{
		public List<T> ViewedEntities;

		private void ObjOnSelectedItemChanged(T obj)
		{
			ViewedEntities.RemoveIfExists(obj);
			ViewedEntities.Add(obj);
		}
	}
}
