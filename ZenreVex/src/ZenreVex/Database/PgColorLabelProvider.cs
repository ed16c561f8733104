/*
 * Gives every player the same default-constructed marker flagged as automated, and keeps no
 * markers set by users.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
	public partial class ColorMarkerResult
	{
		public ColorMarker ColorMarker;
		public bool IsAutomated;
	}

	public class ColorMarkerProvider_AllRed : IColorMarkersProvider
	{
		public ColorMarkerResult GetMarker(NicknameRoom player, GameTypeOption gametypeToCheckReg)
		{
			return new ColorMarkerResult { ColorMarker = new ColorMarker(), IsAutomated = true };
		}

		public ColorMarker GetMarkerSetByUser(NicknameRoom player) => null;

		/// <summary>
		/// Throws on every call, so callers must not try to store a manual marker through this
		/// provider.
		/// </summary>
		public void SetMarker(NicknameRoom player, ColorMarker marker) =>
			throw new System.NotSupportedException("Every marker of this provider is automated");
	}
}
