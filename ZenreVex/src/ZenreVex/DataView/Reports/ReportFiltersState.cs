/*
 * Holds the live filter selection: an optional custom filter, an optional filter loaded from a
 * file, and the recent filter files. It is rebuilt from the persisted ReportFiltersStateInfo by
 * loading each stored path.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using System.Runtime.CompilerServices;

namespace ZenreVex.DataView.Reports
{
	public class ReportFiltersState
	{
		public ReportFilter CustomFilter;
		
		public ReportFilterFileInfo ActiveFileFilter;
		
		public List<ReportFilterFileInfo> LastFilters;
		
		/// <summary>
		/// The custom filter wins when both are set; with neither set the result is null.
		/// </summary>
		public ReportFilter ActiveFilter => CustomFilter ?? ActiveFileFilter?.Filter;
		
		public bool IsCustomFilterSelected => CustomFilter != null;
		
		public bool IsEmpty => CustomFilter == null && ActiveFileFilter?.Filter == null;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ReportFiltersState Load(ReportFiltersStateInfo filtersStateInfo)
		{
			// A null snapshot gives an empty state whose LastFilters is null, not an empty list.
			if (filtersStateInfo == null)
				return new ReportFiltersState();
			
			var rep = Workflow.GetOrThrow<ReportFilterFileInfoRepository>();
			
			var filter = new ReportFiltersState
			{
				CustomFilter = filtersStateInfo.CustomFilter,

				ActiveFileFilter = filtersStateInfo.ActiveFilterFile != null ? rep.Get(filtersStateInfo.ActiveFilterFile)
					: null,

				LastFilters = (filtersStateInfo.LastFiltersFiles ?? new List<string>())
					.NotNull()
					.Select(x => rep.Get(x))
					.NotNull()
					.ToList()
			};

			// This keeps ActiveFileFilter either null or holding a filter.
			if (filter.ActiveFileFilter != null
			 && filter.ActiveFileFilter.Filter == null)
			{
				filter.ActiveFileFilter = null;
			}
			
			return filter;
		}
	}
}
