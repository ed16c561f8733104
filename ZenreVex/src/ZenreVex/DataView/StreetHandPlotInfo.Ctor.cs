using System.Collections.Generic;

namespace ZenreVex.DataView
{
	public partial class StreetHandPlotInfo
	{
		/// <summary>A street with no actions yet, which FromStreetData fills.</summary>
		public StreetHandPlotInfo()
		{
			// Starts empty so that FromStreetData can append to it with no null check.
			Actions = new List<IActionHandPlotInfo>();
		}
	}
}
