/*
 * Edits a named preflop range group. SetModel loads the name and a range of 169 flags, and
 * GetModel writes both back into a given model. EditRangeCommand opens an OK/Cancel dialog on the
 * current range and replaces the range with the dialog's result when the result is not null.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Common;
using ZenreVex.FilterEditor;
using ZenreVex.Model;

namespace ZenreVex.Config
{
	public class PreflopRangeGroupViewModel : ViewModelBase<PreflopRangeGroup>
	{
		private bool[] _preflopRange;
		private string _name;
		private bool _isNameInEditMode;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PreflopRangeGroupViewModel()
		  : base()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PreflopRangeGroupViewModel(PreflopRangeGroup model, bool setModel = true, object parent = null)
		  : base(model, setModel, parent)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void SetModel(PreflopRangeGroup model)
		{
			// A missing range becomes 169 false flags. This keeps GetModel's Any check and the
			// dialog working on a real array.
			PreflopRange = model.PreflopRange ?? new bool[169];
			Name = model.Name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override PreflopRangeGroup GetModel(PreflopRangeGroup model)
		{
			model.Name = Name;
			// A range with no flag set is saved as null, so an empty range and an unset range are
			// stored the same way. SetModel turns that null back into 169 false flags.
			model.PreflopRange = PreflopRange.Any(x => x) ? PreflopRange : null;
			return model;
		}

		public bool[] PreflopRange
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _preflopRange;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_preflopRange = value;
				RaisePropertyChanged(nameof(PreflopRange));
			}
		}

		public string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _name;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_name = value;
				RaisePropertyChanged(nameof(Name));
			}
		}

		public bool IsNameInEditMode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _isNameInEditMode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_isNameInEditMode = value;
				RaisePropertyChanged(nameof(IsNameInEditMode));
			}
		}

		/// <summary>
		/// Each read of the property creates a new command instance.
		/// </summary>
		public ICommand EditRangeCommand => new RelayCommand(EditRange);

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void EditRange()
		{
			PreflopRangeDialogViewModel dialogViewModel = new PreflopRangeDialogViewModel(PreflopRange, null);
			bool[] range = new PopupHudEditor.DialogService().ShowOkCancelDialog<bool[]>(dialogViewModel, new PreflopRangeDialogView
			{
				DataContext = dialogViewModel
			}, (Window window) => MovingHelper.ToMoveWindowByLeftMouse(MovingHelper.ToMoveByRightMouse(window, true), false));
			// A null dialog result leaves the current range untouched.
			if (range != null)
				PreflopRange = range;
		}
	}
}
