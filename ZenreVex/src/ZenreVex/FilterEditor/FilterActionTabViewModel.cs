/*
 * Edits the street part of a Filter. SetModel wraps the filter's preflop, flop, turn and river
 * options in four StreetFilterOptionsViewModel instances that share this tab's UndoRedoManager,
 * and GetModel writes back only the non-default streets plus the OR flag. IsDefault is recomputed
 * across all four streets whenever a street's details report a change or an action or row handler
 * runs. It is not recomputed while loading. One selected action and one selected action row are
 * tracked across every street: selecting an action also selects the row that holds it, and the
 * selected row's parent becomes SelectedStreet.
 */
using System;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.FilterEditor
{
	public partial class FilterActionTabViewModel : global::Common.ViewModelBase<Filter>, ISelectable, ISelectionScope, IUndoRedoScope
	{
		/// <summary>
		/// Passed into each street view model when SetModel builds it, so it must be assigned
		/// before SetModel is called.
		/// </summary>
		private UndoRedoManager m_undoRedoManager;

		/// <summary>
		/// True only while SetModel runs, so UpdateIsDefault ignores change events raised by
		/// half-built streets. SetModel then recomputes once at the end.
		/// </summary>
		private bool m_isLoading;

		private bool m_isStreetsOr;

		private bool m_isDefault;

		private bool m_isSelected;

		private StreetFilterOptionsViewModel m_preflopOptions;

		private StreetFilterOptionsViewModel m_flopOptions;

		private StreetFilterOptionsViewModel m_turnOptions;

		private StreetFilterOptionsViewModel m_riverOptions;

		private ActionInFilterViewModel m_selectedAction;

		private ActionRowViewModel m_selectedActionRow;

		private StreetFilterOptionsViewModel m_selectedStreet;

		public UndoRedoManager UndoRedoManager
		{
			get
			{
				return m_undoRedoManager;
			}
			set
			{
				m_undoRedoManager = value;
			}
		}

		public event Action<FilterActionTabViewModel> Selected;

		public override void SetModel(Filter model)
		{
			m_isLoading = true;
			// A street that the filter lacks gets empty options, so all four street view models
			// always exist. Later code reads them without null checks.
			PreflopOptions = new StreetFilterOptionsViewModel(model.GetStreetOptions(Streets.Preflop) ?? new StreetFilterOptions(), Streets.Preflop, UndoRedoManager);
			FlopOptions = new StreetFilterOptionsViewModel(model.GetStreetOptions(Streets.Flop) ?? new StreetFilterOptions(), Streets.Flop, UndoRedoManager);
			TurnOptions = new StreetFilterOptionsViewModel(model.GetStreetOptions(Streets.Turn) ?? new StreetFilterOptions(), Streets.Turn, UndoRedoManager);
			RiverOptions = new StreetFilterOptionsViewModel(model.GetStreetOptions(Streets.River) ?? new StreetFilterOptions(), Streets.River, UndoRedoManager);
			// A default-state change in any one street triggers a recompute over all four streets.
			PreflopOptions.StreetDetails.IsDefaultChanged += new Action(UpdateIsDefault);
			FlopOptions.StreetDetails.IsDefaultChanged += new Action(UpdateIsDefault);
			TurnOptions.StreetDetails.IsDefaultChanged += new Action(UpdateIsDefault);
			RiverOptions.StreetDetails.IsDefaultChanged += new Action(UpdateIsDefault);
			IsStreetsOr = model.IsStreetsOR;
			m_isLoading = false;
			// Runs after the loading flag is cleared, so IsDefault reflects the freshly loaded
			// model.
			UpdateIsDefault();
		}

		public override Filter GetModel(Filter model)
		{
			// The list is rebuilt from scratch in the order preflop, flop, turn, river. Default
			// streets are left out, so a filter that only changes the flop ends up with a single
			// entry.
			model.Streets.Clear();
			StreetFilterOptions streetFilterOptions = PreflopOptions.GetModel();
			if (!streetFilterOptions.IsDefault())
			{
				model.Streets.Add(streetFilterOptions);
			}
			StreetFilterOptions streetFilterOptions2 = FlopOptions.GetModel();
			if (!streetFilterOptions2.IsDefault())
			{
				model.Streets.Add(streetFilterOptions2);
			}
			StreetFilterOptions streetFilterOptions3 = TurnOptions.GetModel();
			if (!streetFilterOptions3.IsDefault())
			{
				model.Streets.Add(streetFilterOptions3);
			}
			StreetFilterOptions streetFilterOptions4 = RiverOptions.GetModel();
			if (!streetFilterOptions4.IsDefault())
			{
				model.Streets.Add(streetFilterOptions4);
			}
			model.IsStreetsOR = IsStreetsOr;
			return model;
		}

		public bool IsSelected
		{
			get
			{
				return m_isSelected;
			}
			set
			{
				// Selected fires only on a false-to-true change. Setting true again, or setting
				// false, raises only the property notification.
				bool changed = m_isSelected != value;
				m_isSelected = value;
				if (changed && value)
				{
					Selected(this);
				}
				RaisePropertyChanged("IsSelected");
			}
		}

		public bool IsStreetsOr
		{
			get
			{
				return m_isStreetsOr;
			}
			set
			{
				m_isStreetsOr = value;
				RaisePropertyChanged("IsStreetsOr");
			}
		}

		public bool IsDefault
		{
			get
			{
				return m_isDefault;
			}
			set
			{
				m_isDefault = value;
				RaisePropertyChanged("IsDefault");
			}
		}

		public StreetFilterOptionsViewModel PreflopOptions
		{
			get
			{
				return m_preflopOptions;
			}
			set
			{
				m_preflopOptions = value;
				RaisePropertyChanged("PreflopOptions");
			}
		}

		public StreetFilterOptionsViewModel FlopOptions
		{
			get
			{
				return m_flopOptions;
			}
			set
			{
				m_flopOptions = value;
				RaisePropertyChanged("FlopOptions");
			}
		}

		public StreetFilterOptionsViewModel TurnOptions
		{
			get
			{
				return m_turnOptions;
			}
			set
			{
				m_turnOptions = value;
				RaisePropertyChanged("TurnOptions");
			}
		}

		public StreetFilterOptionsViewModel RiverOptions
		{
			get
			{
				return m_riverOptions;
			}
			set
			{
				m_riverOptions = value;
				RaisePropertyChanged("RiverOptions");
			}
		}

		public ActionInFilterViewModel SelectedAction
		{
			get
			{
				return m_selectedAction;
			}
			set
			{
				m_selectedAction = value;
				RaisePropertyChanged("SelectedAction");
			}
		}

		public ActionRowViewModel SelectedActionRow
		{
			get
			{
				return m_selectedActionRow;
			}
			set
			{
				// Reassigning the same row is a no-op, so neither the notification nor the
				// SelectedStreet update runs again.
				if (value == m_selectedActionRow)
				{
					return;
				}
				m_selectedActionRow = value;
				RaisePropertyChanged("SelectedActionRow");
				UpdateSelectedStreet(value);
			}
		}

		public StreetFilterOptionsViewModel SelectedStreet
		{
			get
			{
				return m_selectedStreet;
			}
			set
			{
				m_selectedStreet = value;
				RaisePropertyChanged("SelectedStreet");
			}
		}

		public void OnSelectionInitiated(SelectionInitiatedArgs args)
		{
			// An action selects its containing row too. If no street holds the action, the parent
			// lookup returns null and the row selection is cleared.
			if (args.Source is ActionInFilterViewModel)
			{
				SelectAction(args.Source as ActionInFilterViewModel);
				SelectActionRow(GetParentActionRow(args.Source as ActionInFilterViewModel));
			}
			else if (args.Source is ActionRowViewModel)
			{
				SelectActionRow(args.Source as ActionRowViewModel);
			}
		}

		public void SelectAction(ActionInFilterViewModel action)
		{
			// Passing null clears the selection: the previous action is unmarked and
			// SelectedAction becomes null.
			if (action == SelectedAction)
			{
				return;
			}
			if (SelectedAction != null)
			{
				SelectedAction.IsSelected = false;
			}
			SelectedAction = action;
			// The IsSelected check skips the assignment when the action already reports itself
			// selected.
			if (action != null && !action.IsSelected)
			{
				action.IsSelected = true;
			}
		}

		public void SelectActionRow(ActionRowViewModel actionRow)
		{
			if (actionRow == SelectedActionRow)
			{
				return;
			}
			if (SelectedActionRow != null)
			{
				SelectedActionRow.IsSelected = false;
			}
			SelectedActionRow = actionRow;
			if (actionRow != null && !actionRow.IsSelected)
			{
				actionRow.IsSelected = true;
			}
		}

		public ActionRowViewModel GetParentActionRow(ActionInFilterViewModel action)
		{
			// Searches preflop, flop, turn, then river, and returns the first row whose Actions
			// contain the action. Returns null when no row does.
			ActionRowViewModel actionRowViewModel = PreflopOptions.ActionRows.FirstOrDefault((ActionRowViewModel x) => x.Actions.Contains(action));
			if (actionRowViewModel != null)
			{
				return actionRowViewModel;
			}
			actionRowViewModel = FlopOptions.ActionRows.FirstOrDefault((ActionRowViewModel x) => x.Actions.Contains(action));
			if (actionRowViewModel != null)
			{
				return actionRowViewModel;
			}
			actionRowViewModel = TurnOptions.ActionRows.FirstOrDefault((ActionRowViewModel x) => x.Actions.Contains(action));
			if (actionRowViewModel != null)
			{
				return actionRowViewModel;
			}
			return RiverOptions.ActionRows.FirstOrDefault((ActionRowViewModel x) => x.Actions.Contains(action));
		}

		public bool Contains(ActionRowViewModel actionRow)
		{
			// Plain reference membership in each street's row collection.
			if (PreflopOptions.ActionRows.Contains(actionRow) || FlopOptions.ActionRows.Contains(actionRow) || TurnOptions.ActionRows.Contains(actionRow))
			{
				return true;
			}
			return RiverOptions.ActionRows.Contains(actionRow);
		}

		public bool Contains(ActionInFilterViewModel action)
		{
			// The street order differs from GetParentActionRow, but it only changes where the
			// check short-circuits, not the result.
			if (PreflopOptions.ActionRows.Any((ActionRowViewModel x) => x.Actions.Contains(action)) || TurnOptions.ActionRows.Any((ActionRowViewModel x) => x.Actions.Contains(action)) || FlopOptions.ActionRows.Any((ActionRowViewModel x) => x.Actions.Contains(action)))
			{
				return true;
			}
			return RiverOptions.ActionRows.Any((ActionRowViewModel x) => x.Actions.Contains(action));
		}

		private void UpdateIsDefault()
		{
			if (!m_isLoading)
			{
				// True only when every row in every street has zero actions and every street's
				// details are default. One action anywhere makes it false.
				IsDefault = PreflopOptions.ActionRows.All((ActionRowViewModel x) => x.Actions.Count == 0) && PreflopOptions.StreetDetails.IsDefault && FlopOptions.ActionRows.All((ActionRowViewModel x) => x.Actions.Count == 0) && FlopOptions.StreetDetails.IsDefault && TurnOptions.ActionRows.All((ActionRowViewModel x) => x.Actions.Count == 0) && TurnOptions.StreetDetails.IsDefault && RiverOptions.ActionRows.All((ActionRowViewModel x) => x.Actions.Count == 0) && RiverOptions.StreetDetails.IsDefault;
			}
		}

		private void UpdateSelectedStreet(ActionRowViewModel actionRow)
		{
			// A null row gives a null SelectedStreet. A row whose Parent is not a
			// StreetFilterOptionsViewModel makes the cast throw InvalidCastException.
			SelectedStreet = (StreetFilterOptionsViewModel)actionRow?.Parent;
		}

		private void OnActionRowSelected(ActionRowViewModel actionRow)
		{
			// Rows outside these four streets are ignored, so they never change this tab's
			// selection.
			if (Contains(actionRow))
			{
				SelectActionRow(actionRow);
			}
		}

		private void OnActionSelected(ActionInFilterViewModel action)
		{
			// Actions that are not in any of these streets leave the selection unchanged.
			if (Contains(action))
			{
				SelectAction(action);
			}
		}

		private void OnActionRemoved(ActionInFilterViewModel action)
		{
			// Clears the selection only when the removed action is the selected one; removing any
			// other action changes nothing.
			if (SelectedAction == action)
			{
				SelectAction(null);
			}
		}

		private void OnActionRowRemoved(ActionRowViewModel actionRow)
		{
			// Clears the row selection only when the removed row is the selected one;
			// SelectedStreet then becomes null too.
			if (SelectedActionRow == actionRow)
			{
				SelectActionRow(null);
			}
		}

		private void OnActionRowChanged(ActionRowViewModel actionRow)
		{
			// Row edits can add or remove actions, which changes whether the tab is default.
			UpdateIsDefault();
		}

		private void OnActionAdded(ActionInFilterViewModel action)
		{
			// Adding an action makes at least one row non-empty, so IsDefault is recomputed.
			UpdateIsDefault();
		}

		private void OnActionChanged(ActionInFilterViewModel action)
		{
			// Recomputes over all streets rather than inspecting only the changed action.
			UpdateIsDefault();
		}
	}
}
