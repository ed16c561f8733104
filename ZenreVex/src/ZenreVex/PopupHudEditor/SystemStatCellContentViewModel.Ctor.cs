/*
 * Builds a stat cell's view model: the undo manager is stored first, then SetModel runs unless
 * setModel is false, which leaves that call to the subclass.
 */
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
	public abstract partial class SystemStatCellContentViewModel
	{
		protected SystemStatCellContentViewModel(SystemStatCellContent model, UndoRedoManager undoRedoManager, object parent = null, bool setModel = true)
			: base(model, false, parent)
		{
			this.undoRedoManager = undoRedoManager;
			if (setModel)
				SetModel(model);
		}
	}
}
