using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Model
{
	public partial class Popup
	{
		/// <summary>A popup with no tabs yet.</summary>
		public Popup()
		{
			StatPages = new List<StatPage>();
		}

		/// <summary>A popup of the tabs given (a stat page shown as a popup of its own).</summary>
		public Popup(IEnumerable<StatPage> statPages)
		{
			// ToList makes a new list, so later changes to the source sequence do not affect this
			// popup. The pages themselves are shared.
			StatPages = statPages.ToList();
		}
	}
}
