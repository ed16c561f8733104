namespace ZenreVex.DataView
{
	public partial class PopupWindowLogical
	{
		/// <summary>A popup window over the content given, which stays its logical child.</summary>
		public PopupWindowLogical(FrameworkElementLogical content)
		{
			// The content is the only logical child, and AddChild makes it the window's content.
			AddLogicalChild(content);
		}
	}
}
