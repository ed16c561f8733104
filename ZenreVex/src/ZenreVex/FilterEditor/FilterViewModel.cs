/*
 * Holds the editable state of one filter, split across five tab view models built from the same
 * Filter in SetModel and written back into it in GetModel. Each tab's Selected event feeds
 * SelectedTab, which routes undo and redo to the active tab's own history. Renaming writes the new
 * name straight to the stored filter by its id, apart from the full save that SaveExecute
 * performs. Edits are blocked for locked filters that are hidden in the editor or whose pack has
 * not been purchased.
 */
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using ZenreVex.Properties;

namespace ZenreVex.FilterEditor
{
	public partial class FilterViewModel : ViewModelBase<Filter>
	{
		public UndoRedoManager UndoRedoManager;

		public override void SetModel(Filter model)
		{
			Name = model.Name;
			// Three of the tabs get their own new UndoRedoManager, so undoing in one tab never
			// rolls back changes made in another; the preflop tab is given no manager here.
			ActionTab = new FilterActionTabViewModel(model, new UndoRedoManager(), true, this);
			HandStrengthTab = new HandStrengthTabViewModel(model, new UndoRedoManager(), true, this);
			PreflopTab = new PreflopTabViewModel(model, true, null);
			BetSizing = new BetSizingTabViewModel(model, new UndoRedoManager(), null);
			Groups = new FilterGroupsTabViewModel(model, new UndoRedoManager(), null);
			// Every tab reports selection to OnScopeSelected, which keeps SelectedTab pointing at
			// the tab in front.
			ActionTab.Selected += OnScopeSelected;
			HandStrengthTab.Selected += OnScopeSelected;
			PreflopTab.Selected += OnScopeSelected;
			BetSizing.Selected += OnScopeSelected;
			Groups.Selected += OnScopeSelected;
			// Done after the subscriptions so that a Selected event raised by the action tab
			// reaches OnScopeSelected and sets SelectedTab.
			ActionTab.IsSelected = true;
			BuildSecondDiagram = model.BuildSecondDiagram;
			// Locked, visible and purchased gives false; locked and hidden gives true whether or
			// not the pack is bought; an unlocked filter is never blocked.
			IsEditingBlocked = model.IsLocked && (model.IsHiddenInEditor || !LicenseProvider.IsPackPurchased(model.PackId));
		}

		public override Filter GetModel(Filter model)
		{
			// Leading and trailing spaces are dropped on write-back; a null name stays null.
			model.Name = Name?.Trim();
			ActionTab.GetModel(model);
			HandStrengthTab.GetModel(model);
			PreflopTab.GetModel(model);
			BetSizing.GetModel(model);
			Groups.GetModel(model);
			model.BuildSecondDiagram = BuildSecondDiagram;

			return model;
		}

		private string _name;
		public string Name
		{
			get { return _name; }
			set
			{
				// Blank or whitespace-only input is ignored, so the previous name is kept rather
				// than cleared.
				if (string.IsNullOrWhiteSpace(value))
					return;
				if (_name != value)
				{
					// _name is null only on the first assignment from SetModel, so loading a
					// filter does not write to the repository; every later rename persists the new
					// name at once.
					if (_name != null)
					{
						var filter = Workflow.Get<Repository<Filter>>().GetById(Model.Id);
						if (filter != null)
						{
							filter.Name = value;
							filter.SaveEntity();
						}
					}

					_name = value;
					RaisePropertyChanged("Name");
				}
			}
		}

		private bool _isNameInEditMode;
		public bool IsNameInEditMode
		{
			get { return _isNameInEditMode; }
			set
			{
				_isNameInEditMode = value;
				RaisePropertyChanged("IsNameInEditMode");
			}
		}

		private FilterActionTabViewModel _actionTab;
		public FilterActionTabViewModel ActionTab
		{
			get { return _actionTab; }
			set
			{
				_actionTab = value;
				RaisePropertyChanged("ActionTab");
			}
		}

		private HandStrengthTabViewModel _handStrengthTab;
		public HandStrengthTabViewModel HandStrengthTab
		{
			get { return _handStrengthTab; }
			set
			{
				_handStrengthTab = value;
				RaisePropertyChanged("HandStrengthTab");
			}
		}

		private PreflopTabViewModel _preflopTab;
		public PreflopTabViewModel PreflopTab
		{
			get { return _preflopTab; }
			set
			{
				_preflopTab = value;
				RaisePropertyChanged("PreflopTab");
			}
		}

		private BetSizingTabViewModel _betSizing;
		public BetSizingTabViewModel BetSizing
		{
			get { return _betSizing; }
			set
			{
				_betSizing = value;
				RaisePropertyChanged("BetSizing");
			}
		}

		private FilterGroupsTabViewModel _groups;
		public FilterGroupsTabViewModel Groups
		{
			get { return _groups; }
			set
			{
				_groups = value;
				RaisePropertyChanged("Groups");
			}
		}

		private bool _isActionDetailsCollapsed;
		public bool IsActionDetailsCollapsed
		{
			get { return _isActionDetailsCollapsed; }
			set
			{
				_isActionDetailsCollapsed = value;
				RaisePropertyChanged("IsActionDetailsCollapsed");
			}
		}

		private object _selectedTab;
		public object SelectedTab
		{
			get { return _selectedTab; }
			set
			{
				_selectedTab = value;
				RaisePropertyChanged("SelectedTab");
			}
		}

		private bool _buildSecondDiagram;
		public bool BuildSecondDiagram
		{
			get { return _buildSecondDiagram; }
			set
			{
				_buildSecondDiagram = value;
				RaisePropertyChanged("BuildSecondDiagram");
			}
		}

		private bool _isSelected;
		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				_isSelected = value;
				RaisePropertyChanged("IsSelected");
			}
		}

		private bool _isEditingBlocked;
		public bool IsEditingBlocked
		{
			get { return _isEditingBlocked; }
			set
			{
				_isEditingBlocked = value;
				RaisePropertyChanged("IsEditingBlocked");
			}
		}

		private void OnScopeSelected(object scope)
		{
			SelectedTab = scope;
		}

		public void UndoExecute()
		{
			// Acts only when the selected tab implements IUndoRedoScope and has something to undo;
			// otherwise it does nothing.
			if (SelectedTab is IUndoRedoScope && ((IUndoRedoScope)SelectedTab).UndoRedoManager.HasUndoOperations)
				((IUndoRedoScope)SelectedTab).UndoRedoManager.Undo();
		}

		public void RedoExecute()
		{
			if (SelectedTab is IUndoRedoScope && ((IUndoRedoScope)SelectedTab).UndoRedoManager.HasRedoOperations)
				((IUndoRedoScope)SelectedTab).UndoRedoManager.Redo();
		}

		private void InitializeCommands()
		{
			SaveCommand = new RelayCommand(SaveExecute);
		}

		private ICommand _saveCommand;
		public ICommand SaveCommand
		{
			get { return _saveCommand; }
			set { _saveCommand = value; }
		}

		private ICommand _cloneCommand;
		public ICommand CloneCommand
		{
			get { return _cloneCommand; }
			set { _cloneCommand = value; }
		}

		/// <summary>
		/// Each read of this property creates a new command instance.
		/// </summary>
		public ICommand RenameCommand => new RelayCommand(OnRenameCommandExecute);

		public void SaveExecute()
		{
			// Builds the model from all tab view models through the parameterless GetModel and
			// saves it.
			GetModel().SaveEntity();
		}

		private void OnRenameCommandExecute()
		{
			IsNameInEditMode = true;
		}
	}
}
