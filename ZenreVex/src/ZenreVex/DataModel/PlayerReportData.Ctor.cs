using System.Collections.Generic;

namespace ZenreVex.DataModel
{
	public partial class PlayerReportData
	{
		/// <summary>No hand of cash games or tournaments yet, each kept in the order of the hands' comparison.</summary>
		public PlayerReportData()
		{
			CashDatas = new SortedSet<ReportHandData>();
			TourneysDatas = new SortedSet<ReportHandData>();
			// LockObject has no ProtoMember, so it isn't part of the serialized data.
			LockObject = new object();
		}
	}
}
