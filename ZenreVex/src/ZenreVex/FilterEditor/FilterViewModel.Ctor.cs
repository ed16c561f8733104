using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
	public partial class FilterViewModel
	{
		/// <summary>A filter in the editor: its tabs (actions, hand strength, preflop, bet sizing, groups) read from it.</summary>
		public FilterViewModel(Filter model, bool setModel = true, object parent = null)
			: base(model, setModel, parent)
		{
			// Runs after base(...). The tabs do not use this manager, because SetModel gives each
			// tab its own.
			UndoRedoManager = new UndoRedoManager();
		}
	}
}
