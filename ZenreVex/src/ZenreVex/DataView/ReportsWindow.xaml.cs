namespace ZenreVex.DataView
{
	/// <summary>
	/// The reports window: the player chosen, the cash and tournament reports to choose from and the report chosen
	/// (ReportsWindowViewModel), refreshed on demand.
	/// </summary>
	public partial class ReportsWindow
	{
		public ReportsWindow()
		{
			// Loads the window's XAML; named elements exist only after this call.
			InitializeComponent();
		}
	}
}
