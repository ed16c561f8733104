using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace ZenreVex.PopupHudEditor
{
	/// <summary>
	/// Binds the mass clone dialog to a MassCloneDialogResult. SetModel copies the result's fields
	/// into notifying properties and wraps the positions and the stack range in child view models.
	/// GetModel writes the edited values back into a result and unwraps those children. In custom
	/// filter mode, IDataErrorInfo requires a naming rule and a chosen filter template. Two
	/// commands set the template by opening the filter editor, or clear it.
	/// </summary>
	public class MassCloneDialogViewModel : global::Common.ViewModelBase<MassCloneDialogResult>, IDataErrorInfo
	{
		/// <summary>
		/// Ids handed in by the caller, kept and exposed through FiltersToClone.
		/// </summary>
		private List<int> filtersToClone;
		private bool _cloneByParameters = true;
		private PositionsDialogViewModel playerPosition;
		private PositionsDialogViewModel villainPosition;
		private RangeViewModel effStackRange;
		private bool isStacksizeInBB = false;
		/// <summary>
		/// Inverse partner of isStacksizeInBB. SetModel keeps the two opposite, but only the BB
		/// flag is written back to the model.
		/// </summary>
		private bool isStacksizeInM;
		private bool isStacksizeAmongVpiped = false;
		private bool applyDisplayConditions = false;
		private bool cloneByCustomFilter = false;
		private Filter customFilter = null;
		private string suffix = null;
		private string prefix = null;
		private string substringToReplace = null;
		private string replaceStringValue = null;
		private ICommand createCustomFilterButtonCommand;
		private ICommand removeCustomFilterButtonCommand;

		public List<int> FiltersToClone
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => filtersToClone;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set => filtersToClone = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MassCloneDialogViewModel(List<int> filtersToClone, MassCloneDialogResult initialDialogResult) : base(initialDialogResult)
		{
			FiltersToClone = filtersToClone;

			CreateCustomFilterCommand = new RelayCommand(CreateCustomFilterCommandExecuted);
			RemoveCustomFilterCommand = new RelayCommand(RemoveCustomFilterCommandExecuted, RemoveCustomFilterCommandCanExecute);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void SetModel(MassCloneDialogResult model)
		{
			CloneByParameters = model.CloneByParameters;
			PlayerPosition = new PositionsDialogViewModel(model.PlayerPosition);
			VillainPosition = new PositionsDialogViewModel(model.VillainPosition);
			EffStackRange = new RangeViewModel(model.EffStackOnFirstActionRange);
			IsStacksizeInBB = model.IsStacksizeInBB;
			IsStacksizeInM = !model.IsStacksizeInBB;
			IsStacksizeAmongVpiped = model.IsEffStackAmongVpiped;
			ApplyDisplayConditions = model.ApplyDisplayConditions;

			CloneByCustomFilter = model.CloneByCustomFilter;
			CustomFilter = model.CustomFilter;

			Prefix = model.Prefix;
			Suffix = model.Suffix;
			SubstringToReplace = model.SubstringToReplace;
			ReplaceStringValue = model.ReplaceStringValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override MassCloneDialogResult GetModel(MassCloneDialogResult model)
		{
			model.CloneByParameters = CloneByParameters;
			model.PlayerPosition = PlayerPosition.GetModel();
			model.VillainPosition = VillainPosition.GetModel();
			model.EffStackOnFirstActionRange = EffStackRange.GetModel();
			model.IsStacksizeInBB = IsStacksizeInBB;
			model.IsEffStackAmongVpiped = IsStacksizeAmongVpiped;
			model.ApplyDisplayConditions = ApplyDisplayConditions;

			model.CloneByCustomFilter = CloneByCustomFilter;
			model.CustomFilter = CustomFilter;

			model.Prefix = Prefix;
			model.Suffix = Suffix;
			model.SubstringToReplace = SubstringToReplace;
			model.ReplaceStringValue = ReplaceStringValue;

			return model;
		}

		public bool CloneByParameters
		{
			get => _cloneByParameters;
			// Each setter raises PropertyChanged on every assignment, even when the value does not
			// change.
			set
			{
				_cloneByParameters = value;
				RaisePropertyChanged(nameof(CloneByParameters));
			}
		}

		public PositionsDialogViewModel PlayerPosition
		{
			get => playerPosition;
			set
			{
				playerPosition = value;
				RaisePropertyChanged(nameof(PlayerPosition));
			}
		}

		public PositionsDialogViewModel VillainPosition
		{
			get => villainPosition;
			set
			{
				villainPosition = value;
				RaisePropertyChanged(nameof(VillainPosition));
			}
		}

		public RangeViewModel EffStackRange
		{
			get => effStackRange;
			set
			{
				effStackRange = value;
				RaisePropertyChanged(nameof(EffStackRange));
			}
		}

		public bool IsStacksizeInBB
		{
			get => isStacksizeInBB;
			set
			{
				isStacksizeInBB = value;
				RaisePropertyChanged(nameof(IsStacksizeInBB));
			}
		}

		public bool IsStacksizeInM
		{
			get => isStacksizeInM;
			set
			{
				isStacksizeInM = value;
				RaisePropertyChanged(nameof(IsStacksizeInM));
			}
		}

		public bool IsStacksizeAmongVpiped
		{
			get => isStacksizeAmongVpiped;
			set
			{
				isStacksizeAmongVpiped = value;
				RaisePropertyChanged(nameof(IsStacksizeAmongVpiped));
			}
		}

		public bool ApplyDisplayConditions
		{
			get => applyDisplayConditions;
			set
			{
				applyDisplayConditions = value;
				RaisePropertyChanged(nameof(ApplyDisplayConditions));
			}
		}
		public bool CloneByCustomFilter
		{
			get => cloneByCustomFilter;
			set
			{
				cloneByCustomFilter = value;
				RaisePropertyChanged(nameof(CloneByCustomFilter));
			}
		}

		public Filter CustomFilter
		{
			get => customFilter;
			set
			{
				customFilter = value;
				RaisePropertyChanged(nameof(CustomFilter));
			}
		}

		public string Suffix
		{
			get => suffix;
			set
			{
				suffix = value;
				RaisePropertyChanged(nameof(Suffix));
			}
		}

		public string Prefix
		{
			get => prefix;
			set
			{
				prefix = value;
				RaisePropertyChanged(nameof(Prefix));
			}
		}

		public string SubstringToReplace
		{
			get => substringToReplace;
			set
			{
				substringToReplace = value;
				RaisePropertyChanged(nameof(SubstringToReplace));
			}
		}

		public string ReplaceStringValue
		{
			get => replaceStringValue;
			set
			{
				replaceStringValue = value;
				RaisePropertyChanged(nameof(ReplaceStringValue));
			}
		}

		public string this[string columnName]
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Parameter mode has no validation rules.
				if (!CloneByCustomFilter)
				{
					return null;
				}

				// Valid naming needs a prefix, a suffix, or both replacement strings, the same
				// test GetNewFilterName makes before it throws.
				if(CloneByCustomFilter && string.IsNullOrWhiteSpace(Prefix) && string.IsNullOrWhiteSpace(Suffix) && 
					(string.IsNullOrWhiteSpace(SubstringToReplace) || string.IsNullOrWhiteSpace(ReplaceStringValue)))
				{
					return Properties.PopupHudEditor.WrongNamingRules;
				}

				if(CustomFilter is null)
				{
					return Properties.PopupHudEditor.SelectFilterTemplate;
				}

				return null;
			}
		}

		public string Error
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if(CloneByCustomFilter)
				{
					if (string.IsNullOrWhiteSpace(Prefix) && string.IsNullOrWhiteSpace(Suffix) &&
						(string.IsNullOrWhiteSpace(SubstringToReplace) || string.IsNullOrWhiteSpace(ReplaceStringValue)))
					{
						return Properties.PopupHudEditor.WrongNamingRules;
					}

					if(CustomFilter is null)
					{
						return Properties.PopupHudEditor.SelectFilterTemplate;
					}

					return null;
				}

				return null;
			}
		}

		public ICommand CreateCustomFilterCommand
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => createCustomFilterButtonCommand;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set => createCustomFilterButtonCommand = value;
		}

		public ICommand RemoveCustomFilterCommand
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => removeCustomFilterButtonCommand;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set => removeCustomFilterButtonCommand = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CreateCustomFilterCommandExecuted()
		{
			// The editor opens on a blank Filter. A null result keeps whatever template was chosen
			// before.
			Filter newFilter = Workflow.Get<IMultiEntityEditorService<Filter>>().ShowEditorDialog(new Filter());

			if (!(newFilter is null))
			{
				CustomFilter = newFilter;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RemoveCustomFilterCommandExecuted()
		{
			// While custom filter mode is on, clearing the template makes validation return
			// SelectFilterTemplate.
			CustomFilter = null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool RemoveCustomFilterCommandCanExecute()
		{
			// Enables removal only while a template is set.
			return CustomFilter != null;
		}
	}
}
