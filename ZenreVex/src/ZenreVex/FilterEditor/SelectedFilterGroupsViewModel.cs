/*
 * Keeps the list of filter-group view models the user has selected, wrapping the given model list
 * through the base list view model. AddItemsCommand appends view models from a passed list, skips
 * ones already present, and is enabled only while at least one new one is offered. Saved and
 * deleted filter-group events keep the list in step by matching on Id.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common;
using static Common.Workflow;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
	public class SelectedFilterGroupsViewModel : ListViewModel<FilterGroup, FilterGroupViewModel>
	{
		private readonly UndoRedoManager _undoRedoManager;
		public RelayCommand<IList> AddItemsCommand { get; set; }

		public SelectedFilterGroupsViewModel(List<FilterGroup> model, UndoRedoManager undoRedoManager = null, System.Func<FilterGroup, FilterGroupViewModel> createViewModelContructor = null) : base(model, undoRedoManager,createViewModelContructor)
		{
			this._undoRedoManager = undoRedoManager;

			AddItemsCommand = new RelayCommand<IList>(
                items => {
					// Every add from one command call runs inside a single UndoTransaction scope.
					using (new UndoTransaction(_undoRedoManager, ""))
					{
                        foreach (FilterGroupViewModel item in items)
                        {
                            if (Items.Contains(item))
                                continue;

                            AddItem(item);
                        }
                    }
                },
                items => {
                    // A null list disables the command, and an empty one falls through to false
                    // below.
                    if (items == null)
                        return false;

                    foreach (FilterGroupViewModel item in items)
                    {
                        if (Items.Contains(item))
                            continue;

                        return true;
                    }

                    return false;
                }
			);

		    EventAggregator.GetEvent<MultiEntitySaved<FilterGroup>>().Subscribe(OnFilterGroupChanged);
		    EventAggregator.GetEvent<MultiEntityDeleted<FilterGroup>>().Subscribe(OnFilterGroupDeleted);
		}

		private void OnFilterGroupChanged(FilterGroup x)
		{

			FilterGroupViewModel item = null;

			// Only the first item with the same Id gets the saved model.
			if ((item = Items.FirstOrDefault(y => y.Model.Id == x.Id)) != null)
			{
				item.SetModel(x);
				return;
			}

		}

	    private void OnFilterGroupDeleted(FilterGroup x)
	    {
			// ToList takes a snapshot so removals don't alter the sequence being enumerated, and
			// every match is removed.
			foreach (var item in Items.Where(y => y.Model.Id == x.Id).ToList())
				RemoveItem(item);
	    }
	}
}
