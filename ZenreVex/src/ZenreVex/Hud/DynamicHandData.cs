
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
	public partial class DynamicHandData
	{
		/// <summary>
		/// Backing field for SideSoftware. The constructor fills it.
		/// </summary>
		private SideSoftware _sideSoftware;

		public long GameNumber;
		public Rooms Room;
		public nint TableHwnd;

		/// <summary>
		/// Set it from outside. It is necessary for parsing
		/// </summary>
		public SideSoftware SideSoftware
		{
			get { return _sideSoftware; }
			set { _sideSoftware = value; }
		}
	}
}
