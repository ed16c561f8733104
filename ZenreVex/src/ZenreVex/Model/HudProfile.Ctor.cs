namespace ZenreVex.Model
{
	public partial class HudProfile
	{
		/// <summary>A HUD of an empty popup (no tabs yet), as a new profile or the one taken when no profile exists.</summary>
		public HudProfile()
		{
			// Popup is never null right after construction.
			Popup = new Popup();
		}
	}
}
