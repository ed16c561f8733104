using ZenreVex.Common;

namespace ZenreVex.DataView
{
	public partial class ReportFilter
	{
		/// <summary>A report filter that hits all hands and tournaments, any number of rebuys.</summary>
		public ReportFilter()
		{
			ReportHandDataFilter = new ReportHandDataFilter();
			TournamentInfoFilter = new TournamentInfoFilter();
			RebuysRange = Range.ZeroToInf;
		}
	}
}
