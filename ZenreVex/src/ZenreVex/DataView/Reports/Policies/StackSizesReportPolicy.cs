/*
 * Groups report hands by starting stack measured in big blinds, returning the first configured
 * range that contains that value. Two preset range lists are supplied, one for cash reports and
 * one for tournament reports.
 */
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.DataModel;

namespace ZenreVex.DataView.Reports.Policies
{
	public class StackSizesReportPolicy : IReportGroupPolicy
	{
		public List<Range> StacksizeRanges;

		public static List<Range> CashReportStacksizes = new List<Range>
		{
			new Range(0, 20),
			new Range(20, 40),
			new Range(40, 80),
			new Range(80, 120),
			new Range(120, 200),
			new Range(200, 300),
			new Range(300, double.PositiveInfinity)
		};
		
		public static List<Range> TourneysReportStacksizes = new List<Range>
		{
			new Range(0, 10),
			new Range(10, 15),
			new Range(15, 25),
			new Range(25, 40),
			new Range(40, 70),
			new Range(70, 100),
			new Range(100, double.PositiveInfinity)
		};
		
		public StackSizesReportPolicy(List<Range> stacksizeRanges)
		{
			StacksizeRanges = stacksizeRanges;
		}
		
		public object GetGroup(ReportHandData reportHandData)
		{
			// The double cast keeps fractional big blinds, e.g. 1250 chips with a 100 big blind
			// gives 12.5, which is in Range(10, 15) of the tournament list. Adjacent ranges share
			// endpoints, so the first match wins, and null comes back if no range matches.
			return StacksizeRanges.FirstOrDefault(x => x.Contains(reportHandData.InitialStackSize / (double)reportHandData.BBAmount));
		}
	}
}
