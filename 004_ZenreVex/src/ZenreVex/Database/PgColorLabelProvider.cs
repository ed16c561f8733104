using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
	public class ColorMarkerResult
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
	}
}
