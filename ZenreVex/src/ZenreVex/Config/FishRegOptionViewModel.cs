/*
 * Holds the editable thresholds of a FishRegOption: four statistic ranges and two minimum hand
 * counts. SetModel wraps each model range in a RangeViewModel with right infinity turned off and
 * copies the two counts. GetModel writes the same six values back into the given model and returns
 * it. Each property setter raises PropertyChanged so that bound views refresh.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using System.Runtime.CompilerServices;

namespace ZenreVex.Config
{
    public class FishRegOptionViewModel : ViewModelBase<FishRegOption>
    {
        /// <summary>
        /// These range wrappers are built in SetModel and stay null until it runs. GetModel calls
        /// GetModel on each of them, so SetModel must run first.
        /// </summary>
        private RangeViewModel vpipRange;
        private RangeViewModel pfrRange;
        private RangeViewModel vpipPfrDifference;
        private RangeViewModel limpRange;
        /// <summary>
        /// Plain copies of the model's counts, written back unchanged by GetModel with no range
        /// check here.
        /// </summary>
        private int minHandsCount;
        private int minHandsCountToBeReg;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FishRegOptionViewModel(FishRegOption model, bool setModel = true, object parent = null)
              : base(model, setModel, parent)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(FishRegOption model)
        {
            // IsRightInfinityPossible is set to false for all four ranges, so each is built with
            // that option turned off. The two null arguments are passed to the RangeViewModel
            // constructor as given.
            this.VpipRange = new RangeViewModel(model.VpipRange, null, null)
            {
                IsRightInfinityPossible = false
            };
            this.PfrRange = new RangeViewModel(model.PfrRange, null, null)
            {
                IsRightInfinityPossible = false
            };
            this.LimpRange = new RangeViewModel(model.LimpRange, null, null)
            {
                IsRightInfinityPossible = false
            };
            this.VpipPfrDifference = new RangeViewModel(model.VpipPfrDifference, null, null)
            {
                IsRightInfinityPossible = false
            };
            this.MinHandsCount = model.MinHandsCount;
            this.MinHandsCountToBeReg = model.MinHandsCountToBeReg;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override FishRegOption GetModel(FishRegOption model)
        {
            // Each range is rebuilt from its wrapper instead of being kept from the old model, so
            // edits made through the RangeViewModels reach the returned object. That object is the
            // same instance that was passed in.
            model.VpipRange = this.VpipRange.GetModel();
            model.PfrRange = this.PfrRange.GetModel();
            model.VpipPfrDifference = this.VpipPfrDifference.GetModel();
            model.LimpRange = this.LimpRange.GetModel();
            model.MinHandsCount = this.MinHandsCount;
            model.MinHandsCountToBeReg = this.MinHandsCountToBeReg;
            return model;
        }

        public RangeViewModel VpipRange
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.vpipRange;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.vpipRange = value;
                // The string must match the property name, or bindings to VpipRange will not see
                // the change. The same holds for every setter below.
                this.RaisePropertyChanged("VpipRange");
            }
        }

        public RangeViewModel PfrRange
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.pfrRange;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.pfrRange = value;
                this.RaisePropertyChanged("PfrRange");
            }
        }

        public RangeViewModel VpipPfrDifference
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.vpipPfrDifference;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.vpipPfrDifference = value;
                this.RaisePropertyChanged("VpipPfrDifference");
            }
        }

        public RangeViewModel LimpRange
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.limpRange;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.limpRange = value;
                this.RaisePropertyChanged("LimpRange");
            }
        }

        /// <summary>
        /// MinHandsCount and MinHandsCountToBeReg are separate thresholds, and this class never
        /// compares them with each other.
        /// </summary>
        public int MinHandsCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.minHandsCount;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.minHandsCount = value;
                this.RaisePropertyChanged("MinHandsCount");
            }
        }

        public int MinHandsCountToBeReg
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.minHandsCountToBeReg;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.minHandsCountToBeReg = value;
                this.RaisePropertyChanged("MinHandsCountToBeReg");
            }
        }
    }
}
