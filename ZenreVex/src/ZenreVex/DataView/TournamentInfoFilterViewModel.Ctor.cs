using System.Linq;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public partial class TournamentInfoFilterViewModel
	{
		/// <summary>The report's tournaments filter read from the model, its room chosen among all rooms; each change of it is told to the observer.</summary>
		public TournamentInfoFilterViewModel(TournamentInfoFilter model, ITournamentFilterChangedObserver tournamentFilterChangedObserver, bool setModel = true, object parent = null)
			: base(model, setModel, parent)
		{
			_tournamentFilterChangedObserver = tournamentFilterChangedObserver;
			// Cast to Rooms? so the list holds the same type as the nullable Room property.
			AvailableRooms = RoomsHelper.AllRooms.Select(x => (Rooms?)x).ToList();
		}
	}
}
