using System.Collections.Generic;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public partial class ReportHandDataActionFilterViewModel
	{
		/// <summary>The action rows and actions faced a report may be filtered by, none of them chosen.</summary>
		public ReportHandDataActionFilterViewModel()
			: this(new ReportHandDataActionFilter
			{
				PreflopActionRows = new List<PreflopActionRows>(),
				FlopActionRows = new List<PostflopActionRows>(),
				TurnActionRows = new List<PostflopActionRows>(),
				RiverActionRows = new List<PostflopActionRows>(),
				PreflopActionFacing = new List<PreflopActionFacing>()
			})
		{
		}

		/// <summary>The action rows and actions faced a report may be filtered by, those of the model chosen.</summary>
		public ReportHandDataActionFilterViewModel(ReportHandDataActionFilter model, bool setModel = true, object parent = null)
			: base(model, setModel, parent)
		{
		}
	}
}
