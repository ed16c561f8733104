using ZenreVex.Model;

namespace ZenreVex.Database
{
	public partial class ColorMarkerResult
	{
		/// <summary>
		/// Leaves ColorMarker unset and IsAutomated false.
		/// </summary>
		public ColorMarkerResult()
		{
		}

		/// <param name="isAutomated">true when the marker is the default one for a reg or a fish, not set by the user</param>
		public ColorMarkerResult(ColorMarker colorMarker, bool isAutomated)
		{
			ColorMarker = colorMarker;
			IsAutomated = isAutomated;
		}
	}
}
