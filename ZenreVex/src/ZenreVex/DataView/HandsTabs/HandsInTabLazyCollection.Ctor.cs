using System.Collections.Generic;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;

namespace ZenreVex.DataView.HandsTabs
{
	public partial class HandsInTabLazyCollection
	{
		/// <summary>The hands of a tab, loaded from the database as the list scrolls to them.</summary>
		public HandsInTabLazyCollection(List<ReportHandData> reportHandDatas, IFocusedPlayerProvider focusedPlayerProvider)
			: base(reportHandDatas)
		{
			// The full list is kept apart from the loaded items so the replayer can walk every
			// hand, loaded or not.
			_reportHandDatas = reportHandDatas;
			_iFocusedPlayerProviderInternal = focusedPlayerProvider;
		}
	}
}
