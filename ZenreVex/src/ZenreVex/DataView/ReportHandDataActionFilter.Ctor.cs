using System.Collections.Generic;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public partial class ReportHandDataActionFilter
	{
		/// <summary>No action row and no action faced chosen: hits all hands.</summary>
		public ReportHandDataActionFilter()
		{
			// Every list starts empty, never null: Hits and HitsAllHands read Count with no null
			// check, and an empty list leaves its criterion open.
			PreflopActionRows = new List<PreflopActionRows>();
			FlopActionRows = new List<PostflopActionRows>();
			TurnActionRows = new List<PostflopActionRows>();
			RiverActionRows = new List<PostflopActionRows>();
			PreflopActionFacing = new List<PreflopActionFacing>();
		}
	}
}
