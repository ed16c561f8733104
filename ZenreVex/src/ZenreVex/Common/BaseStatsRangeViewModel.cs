/*
 * Wraps a BaseStatsRange model in five RangeViewModel children: VPIP, PFR, their difference, limp
 * and hand count. SetModel builds them and GetModel writes them back. A PropertyChanged from any
 * child raises the single Changed event, so one listener hears edits to all five ranges. GetModel
 * and IsDefault read the children, so they depend on SetModel having run first; otherwise they hit
 * null fields.
 */
#region

using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.RangeResearch;

#endregion

namespace ZenreVex.Common
{
    public class BaseStatsRangeViewModel : ViewModelBase<BaseStatsRange>, IHasIsDefault
    {
        #region Properties

        public RangeViewModel Vpip
        {
            get { return vpip; }
            set
            {
                vpip = value;
                RaisePropertyChanged("Vpip");
            }
        }

        public RangeViewModel Pfr
        {
            get { return pfr; }
            set
            {
                pfr = value;
                RaisePropertyChanged("Pfr");
            }
        }

        public RangeViewModel VpipPfrDifference
        {
            get { return vpipPfrDifference; }
            set
            {
                vpipPfrDifference = value;
                RaisePropertyChanged("VpipPfrDifference");
            }
        }

        public RangeViewModel Limp
        {
            get { return limp; }
            set
            {
                limp = value;
                RaisePropertyChanged("Limp");
            }
        }

        public RangeViewModel Hands
        {
            get { return hands; }
            set
            {
                hands = value;
                RaisePropertyChanged("Hands");
            }
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BaseStatsRangeViewModel(BaseStatsRange model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(BaseStatsRange model)
        {
            // The four percentage ranges turn off IsRightInfinityPossible, while Hands keeps its
            // default. This matches IsDefault, which expects 0–100 for the percentages and
            // 0–infinity for hands.
            Vpip = new RangeViewModel(model.VpipRange, null, null)
                   {
                       IsRightInfinityPossible = false
                   };
            Pfr = new RangeViewModel(model.PfrRange, null, null)
                  {
                      IsRightInfinityPossible = false
                  };
            VpipPfrDifference = new RangeViewModel(model.VpipPfrDifference, null, null)
                                {
                                    IsRightInfinityPossible = false
                                };
            Limp = new RangeViewModel(model.LimpRange, null, null)
                   {
                       IsRightInfinityPossible = false
                   };

            Hands = new RangeViewModel(model.HandsRange, null, null);


            // The handlers are attached only after all five children exist. Assigning the
            // properties above raises PropertyChanged on this object, not on a child, so building
            // them does not fire Changed.
            Vpip.PropertyChanged += OnInnerModelPropertyChanged;
            Pfr.PropertyChanged += OnInnerModelPropertyChanged;
            VpipPfrDifference.PropertyChanged += OnInnerModelPropertyChanged;
            Limp.PropertyChanged += OnInnerModelPropertyChanged;
            Hands.PropertyChanged += OnInnerModelPropertyChanged;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override BaseStatsRange GetModel(BaseStatsRange model)
        {
            // Fills the caller's instance field by field and returns that same object, rather than
            // creating a new BaseStatsRange.
            model.VpipRange = Vpip.GetModel();
            model.PfrRange = Pfr.GetModel();
            model.VpipPfrDifference = VpipPfrDifference.GetModel();
            model.LimpRange = Limp.GetModel();

            model.HandsRange = Hands.GetModel();

            return model;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsDefault()
        {
            // True only when every percentage range equals 0–100 and Hands equals 0–infinity. It
            // relies on RangeViewModel.Equals accepting a Range for comparison.
            return Vpip.Equals(Range.ZeroTo100Instance) &&
                   Pfr.Equals(Range.ZeroTo100Instance) &&
                   VpipPfrDifference.Equals(Range.ZeroTo100Instance) &&
                   Limp.Equals(Range.ZeroTo100Instance) &&
                   Hands.Equals(Range.ZeroToInfInstance);
        }


        #region Backing Fields

        private RangeViewModel vpip;

        private RangeViewModel pfr;

        private RangeViewModel vpipPfrDifference;

        private RangeViewModel limp;

        private RangeViewModel hands;

        #endregion

        /// <summary>
        /// Carries the view model itself, so a subscriber watching several of these can tell which
        /// one changed.
        /// </summary>
        public event Action<BaseStatsRangeViewModel> Changed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnInnerModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change in any child is forwarded, whichever property it was; with no
            // subscribers it does nothing.
            Changed?.Invoke(this);
        }
    }
}
