using System.Linq;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public partial class ReportHandDataFilterViewModel
	{
		/// <summary>The report's hands filter read from the model, its room chosen among all rooms; each change of it is told to the observer.</summary>
		public ReportHandDataFilterViewModel(ReportHandDataFilter model, IReportHandDataFilterChangedObserver observer, bool setModel = true, object parent = null)
			: base(model, setModel, parent)
		{
			// Rooms are cast to nullable to match Room's type. Null, meaning any room in Hits, is
			// not among them.
			obs = observer;
			AvailableRooms = RoomsHelper.AllRooms.Select(x => (Rooms?)x).ToList();
		}
	}
}
