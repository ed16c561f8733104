/*
 * Wraps a filter group in a proxy carrying its short id and the shared check-proxy reference for
 * its filter id; a null group throws.
 */
using Common;
using ZenreVex.Model;

namespace ZenreVex.Import
{
	public class FilterGroupProxyConverter : IConverter<FilterGroup, FilterGroupProxy>
	{
		public FilterGroupProxy Convert(FilterGroup filterGroup)
		{
			if (filterGroup == null) throw new System.ArgumentNullException("filterGroup");

			return new FilterGroupProxy {FilterGroup = filterGroup, ShortId = filterGroup.ShortId, FilterCheckProxy = Workflow.Get<FilterCheckProxyProvider>().GetProxyReference(filterGroup.FilterId)};
		}
	}
}
