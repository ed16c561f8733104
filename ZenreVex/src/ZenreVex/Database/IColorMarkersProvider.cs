using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
	/// <summary>
	/// The color marker of a player: the one the user set, else the default one for a reg or a fish of the game type.
	/// </summary>
	public interface IColorMarkersProvider
	{
		/// <summary>
		/// The game type decides which default marker a player gets when the user set none.
		/// </summary>
		ColorMarkerResult GetMarker(NicknameRoom player, GameTypeOption gametypeToCheckReg);

		/// <summary>The marker the user set for the player; null when none.</summary>
		ColorMarker GetMarkerSetByUser(NicknameRoom player);

		void SetMarker(NicknameRoom player, ColorMarker marker);
	}
}
