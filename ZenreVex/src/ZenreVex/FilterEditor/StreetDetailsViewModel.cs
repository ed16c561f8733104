/*
 * Wraps a StreetDetails model's initial player count and initial pot ranges in RangeViewModels. It
 * tracks whether both ranges still equal those of a freshly constructed StreetDetails. SetModel
 * must run first: it builds the two range view models and hooks their PropertyChanged to
 * UpdateIsDefault. UpdateIsDefault recomputes the flag, and a real change to IsDefault raises
 * IsDefaultChanged. GetModel writes the edited ranges back into the model it is given.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using System;
using System.ComponentModel;

namespace ZenreVex.FilterEditor
{
    public partial class StreetDetailsViewModel : ViewModelBase<StreetDetails>
    {
        public event Action IsDefaultChanged;

        public override void SetModel(StreetDetails model)
        {
            // The player count is limited to Range(2,10) and cannot be made open-ended on the
            // right; the pot uses Range.ZeroToInf.
            InitialPlayersCountRange = new RangeViewModel(model.InitialPlayersCountRange, new Range(2,10));
            InitialPlayersCountRange.IsRightInfinityPossible = false;
            InitialPotRange = new RangeViewModel(model.InitialPotRange, ZenreVex.Common.Range.ZeroToInf); 

            // IsDefault is not recomputed here, so it keeps its previous value until either range
            // raises PropertyChanged.
            InitialPlayersCountRange.PropertyChanged += (a,b) => UpdateIsDefault();
            InitialPotRange.PropertyChanged += (a,b) => UpdateIsDefault();
        }

        /// <summary>
        /// Has the PropertyChanged handler signature and only forwards to UpdateIsDefault.
        /// </summary>
        private void GetModel(object a, PropertyChangedEventArgs b)
        {
            UpdateIsDefault();
        }

        public override StreetDetails GetModel(StreetDetails model)
        {
            // Only the two range members are written; all other members of the passed model keep
            // their incoming values.
            var detailsModel = model;
            detailsModel.InitialPlayersCountRange = InitialPlayersCountRange.GetModel();
            detailsModel.InitialPotRange = InitialPotRange.GetModel();
            return detailsModel;
        }

        public Streets Street { get; set; }

        private RangeViewModel initialPlayersCountRange;
        public RangeViewModel InitialPlayersCountRange
        {
            get { return initialPlayersCountRange; }
            set
            {
                initialPlayersCountRange = value;
                this.RaisePropertyChanged("InitialPlayersCountRange");
            }
        }

        private RangeViewModel initialPotRange;
        public RangeViewModel InitialPotRange
        {
            get { return initialPotRange; }
            set
            {
                initialPotRange = value;
                this.RaisePropertyChanged("InitialPotRange");
            }
        }

        private Boolean isDefault = false;
        public Boolean IsDefault
        {
            get { return isDefault; }
            set
            {
                // IsDefaultChanged fires only on an actual change, while PropertyChanged is raised
                // on every set.
                if(isDefault != value)
                {
                    isDefault = value;
                    IsDefaultChanged();
                }

                RaisePropertyChanged("IsDefault");
            }
        }

        public void UpdateIsDefault()
        {
            // Each call builds new StreetDetails instances to read the defaults. The flag is true
            // only when both ranges match them.
            var isDefault = 
                InitialPlayersCountRange.GetModel().Equals(new StreetDetails().InitialPlayersCountRange) &&
                InitialPotRange.GetModel().Equals(new StreetDetails().InitialPotRange);

            if (isDefault != IsDefault)
                IsDefault = isDefault;
        }
    }
}
