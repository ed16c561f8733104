/*
 * Holds the list of preflop range groups, passing the models and an optional undo/redo manager to
 * the base list.
 */
using System.Runtime.CompilerServices;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.Config
{
	public class PreflopRangeGroupsListViewModel : ListViewModel<PreflopRangeGroup, PreflopRangeGroupViewModel>
	{
		public PreflopRangeGroupsListViewModel(System.Collections.Generic.List<PreflopRangeGroup> model = null, ZenreVex.Common.UndoRedo.Zenmenia.UndoRedoManager undoRedoManager = null)
			: base(model, undoRedoManager)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnAddNewItemExecute()
		{
			PreflopRangeGroupViewModel preflopRangeGroupViewModel = new PreflopRangeGroupViewModel(new PreflopRangeGroup());
			// A new group opens the range dialog first and then starts name editing. It is added
			// to the list even when the dialog returns null, and then keeps an all-false range.
			preflopRangeGroupViewModel.EditRangeCommand.Execute(null);
			preflopRangeGroupViewModel.IsNameInEditMode = true;
			AddItem(preflopRangeGroupViewModel);
		}
	}
}
