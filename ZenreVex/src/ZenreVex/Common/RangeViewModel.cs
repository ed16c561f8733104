/*
 * Holds an editable numeric range with Left and Right bounds for data binding, and records each
 * bound change as an undo step when an undo manager is present. SetModel and GetModel move values
 * between the view model and a Range model. SetModel writes the fields directly, so loading a
 * model records no undo step and raises no events. The bound setters raise Changed only on a real
 * change, but raise property-change notification on every set. OnPropertyChanged then recomputes
 * IsDefault and passes Left and Right changes on to the observer.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using Newtonsoft.Json;
using System.Windows.Input;

namespace ZenreVex.Common
{
    public partial class RangeViewModel : ViewModelBase<Range>
    {
        /// <summary>
        /// Both fields are readonly and may be null, and each use below checks for null first.
        /// </summary>
        private readonly IRangeChangedObserver observer;
        private readonly UndoRedoManager undoRedoManager;

        /// <summary>
        /// Raised only when a bound changes beyond IsAlmostEqual's tolerance, unlike
        /// property-change notification, which fires on every set.
        /// </summary>
        public event Action<RangeViewModel> Changed;
        /// <summary>
        /// The reference value that SetIsDefault compares the current bounds against.
        /// </summary>
        private Range defaultValue;
        private double left;
        private double right;
        private ICommand setRightInfinityCommand;
        private ICommand setLeftInfinityCommand;
        private bool isRightInfinityPossible;
        private bool isLeftInfinityPossible;
        private bool isDefault;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(Range model)
        {
            // This writes the fields rather than the properties. Loading a model therefore pushes
            // no undo step, raises no Changed or PropertyChanged, and does not refresh IsDefault.
            left = model.Left;
            right = model.Right;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Range GetModel(Range model)
        {
            // Copies the current bounds into the caller's model and returns that same instance.
            model.Left = Left;
            model.Right = Right;
            return model;
        }

        public Range DefaultValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return defaultValue; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { defaultValue = value; }
        }

        public double Left
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return left; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (undoRedoManager != null)
                {
                    // The old value is captured before assignment so the pushed operation can
                    // restore it. A step is pushed on every set, even one that leaves the value
                    // unchanged.
                    var undo = left;
                    undoRedoManager.Push(new UndoRedoOperation<RangeViewModel>(x => x.Left = undo), this);
                }
                // The comparison runs before assignment, so setting 2.0 over 2.0 raises no
                // Changed, yet PropertyChanged below still fires.
                var changed = !left.IsAlmostEqual(value);
                left = value;

                if (changed)
                    Changed?.Invoke(this);

                RaisePropertyChanged();
            }
        }

        public double Right
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return right; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (undoRedoManager != null)
                {
                    var undo = right;
                    undoRedoManager.Push(new UndoRedoOperation<RangeViewModel>(x => x.Right = undo), this);
                }
                // In this setter PropertyChanged is raised before Changed, which is the reverse of
                // the order in the Left setter.
                var changed = !right.IsAlmostEqual(value);
                right = value;
                RaisePropertyChanged();
                if (changed)
                    Changed?.Invoke(this);
            }
        }

        public ICommand SetRightInfinityCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return setRightInfinityCommand; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { setRightInfinityCommand = value; }
        }

        public ICommand SetLeftInfinityCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return setLeftInfinityCommand; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { setLeftInfinityCommand = value; }
        }

        public bool IsRightInfinityPossible
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isRightInfinityPossible; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isRightInfinityPossible = value;
                RaisePropertyChanged();
            }
        }

        public bool IsLeftInfinityPossible
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isLeftInfinityPossible; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isLeftInfinityPossible = value;
                RaisePropertyChanged();
            }
        }

        public bool IsDefault
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isDefault; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isDefault = value;
                RaisePropertyChanged();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(Range range)
        {
            // Both bounds must match within IsAlmostEqual. For example, (0, 10) compared with (0,
            // 10.5) is false unless that tolerance covers 0.5.
            return Left.IsAlmostEqual(range.Left) && Right.IsAlmostEqual(range.Right);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RangeViewModel DisableRightInfinity()
        {
            // Returns this so the call can be chained.
            IsRightInfinityPossible = false;
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetIsDefault()
        {
            // IsDefault is toggled only on a mismatch, so its setter and notification run only
            // when the state really changes. A second call right after makes no change.
            if (IsDefault != Equals(DefaultValue))
                IsDefault = !IsDefault;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetInfinityRight()
        {
            Right = double.PositiveInfinity;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RightInfinityIsPossible()
        {
            // True unless Right is already positive infinity. With Right = 5 it returns true, and
            // after SetInfinityRight it returns false.
            return !double.IsPositiveInfinity(Right);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetInfinityLeft()
        {
            Left = double.NegativeInfinity;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool LeftInfinityIsPossible()
        {
            // Mirrors RightInfinityIsPossible: false only once Left is negative infinity.
            return !double.IsNegativeInfinity(Left);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            SetIsDefault();

            // && binds tighter than ||, so this returns when there is no observer or when the
            // property is neither Left nor Right. IsDefault has already been refreshed above for
            // every property.
            if (observer == null || args.PropertyName != nameof(Left) && args.PropertyName != nameof(Right))
                return;

            observer.OnRangeChanged(GetModel());
        }
    }

}
