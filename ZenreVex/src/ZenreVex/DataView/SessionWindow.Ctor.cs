namespace ZenreVex.DataView
{
	public partial class SessionWindow
	{
		/// <summary>The sessions window, its left panel as wide as it was last left (ConfigSessions.LeftPanelWidth).</summary>
		public SessionWindow()
		{
			InitializeComponent();
			var width = ConfigSessions.I.LeftPanelWidth;
			// A width of zero or less leaves the column's own MaxWidth unchanged.
			if (width > 0)
				this.FirstColumn.MaxWidth = width;
		}
	}
}
