using System.Collections.Generic;
using Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public partial class ColorMarkerDialogViewModel
	{
		/// <summary>
		/// The choice of the player's colour marker among the markers of the settings, starting at the marker the
		/// player has; a change is told to the subscribers, and kept for the player when the window closes.
		/// </summary>
		public ColorMarkerDialogViewModel(NicknameRoom player, GameTypeOption gameType, StatisticsViewContext context)
		{
			Player = player;
			GameType = gameType;
			_colorMarkersProvider = Workflow.Get<IColorMarkersProvider>();
			// A missing list is replaced by an empty one, so the choice always has a list to show.
			AvailableColorMarkers = ConfigColorMarkers.I.ColorMarkers ?? new List<ColorMarker>();
			// With no provider, the starting marker is null.
			_originColorMarker = _colorMarkersProvider?.GetMarkerSetByUser(player);
			_colorMarker = _originColorMarker;
			// Subscribes to its own PropertyChanged so ColorMarker changes reach
			// ColorMarkerChanged.
			PropertyChanged += _dataChanged;
		}
	}
}
