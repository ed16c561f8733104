using ZenreVex.Model;

namespace ZenreVex.DataView
{
	public partial class BadgeViewLogical
	{
		/// <summary>The badge drawn as its image or its text, with its border and background.</summary>
		public BadgeViewLogical(Badge badge)
		{
			// The badge is not checked for null. GetRootView dereferences it, while ToString
			// tolerates null.
			this.badge = badge;
		}
	}
}
