using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
	public partial class StatsTablePageItemViewModel
	{
		/// <summary>A stat page item holding a stats table; resizing it spreads the change over the cells' paddings.</summary>
		public StatsTablePageItemViewModel(StatPageItem model, StatsTableViewModel stat, UndoRedoManager undoRedoManager, object parent = null)
			: base(model, stat, undoRedoManager, parent)
		{
			// Kept in this class's own fields because CanShift and Shift need the table and the
			// undo manager.
			this.stat = stat;
			this.undoRedoManager = undoRedoManager;
		}
	}
}
