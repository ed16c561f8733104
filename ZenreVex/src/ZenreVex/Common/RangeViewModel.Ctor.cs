using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.Common
{
    public partial class RangeViewModel
    {
        public RangeViewModel(Range model)
            : this(model, null, null, null)
        {
        }

        public RangeViewModel(Range model, Range defaultValue)
            : this(model, defaultValue, null, null)
        {
        }

        public RangeViewModel(Range model, IRangeChangedObserver observer)
            : this(model, null, observer, null)
        {
        }

        public RangeViewModel(Range model, IRangeChangedObserver observer, UndoRedoManager undoRedoManager)
            : this(model, null, observer, undoRedoManager)
        {
        }

        /// <summary>
        /// Edits a range; IsDefault tells whether it equals defaultValue (the range as it came, when none is given).
        /// The observer is told of each change, and each change of Left or Right can be undone through the manager.
        /// </summary>
        public RangeViewModel(Range model, Range defaultValue, IRangeChangedObserver observer, UndoRedoManager undoRedoManager)
            : base(model ?? new Range())
        {
            this.observer = observer;
            this.undoRedoManager = undoRedoManager;
            // The default is a copy, so later edits of Left and Right never change it.
            DefaultValue = defaultValue ?? new Range(Left, Right);
            // Right infinity is on until DisableRightInfinity; left infinity stays off.
            isRightInfinityPossible = true;

            SetRightInfinityCommand = new RelayCommand(SetInfinityRight, RightInfinityIsPossible);
            SetLeftInfinityCommand = new RelayCommand(SetInfinityLeft, LeftInfinityIsPossible);

            // Set on the field, with no change raised, before the handler below is attached.
            isDefault = Equals(DefaultValue);
            // Attached last, so nothing set during construction reaches the observer.
            PropertyChanged += OnPropertyChanged;
        }
    }
}
