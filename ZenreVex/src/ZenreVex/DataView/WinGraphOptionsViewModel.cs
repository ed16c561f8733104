/*
 * Copies graph display options between a WinGraphOptions model and bindable properties: four
 * show/hide toggles and the amount units. SetModel copies the model's values in through the
 * property setters, so each one raises a change notification. GetModel writes the current values
 * back onto the given instance and returns that same object. PossibleAmountUnits raises no
 * notification, so replacing it later is not pushed to bound views.
 */
using System.Collections.Generic;
using Common;

namespace ZenreVex.DataView
{
    public partial class WinGraphOptionsViewModel : ViewModelBase<WinGraphOptions>
    {
        private List<AmountUnits> possibleAmountUnits;
        /// <summary>
        /// Covers the same five values that GetModel writes back. A property added to one method
        /// needs adding to the other too, or the round trip loses it.
        /// </summary>
        public override void SetModel(WinGraphOptions model)
        {
            IsNetWonShown = model.IsNetWonShown;
            IsWonWithoutSdShown = model.IsWonWithoutSdShown;
            IsWonAtSdShown = model.IsWonAtSdShown;
            IsAllinEvShown = model.IsAllinEvShown;
            AmountUnits = model.AmountUnits;
        }

        /// <summary>
        /// Changes the passed model instead of creating a new one; a null model fails on the first
        /// assignment.
        /// </summary>
        public override WinGraphOptions GetModel(WinGraphOptions model)
        {
            model.IsNetWonShown = IsNetWonShown;
            model.IsWonWithoutSdShown = IsWonWithoutSdShown;
            model.IsWonAtSdShown = IsWonAtSdShown;
            model.IsAllinEvShown = IsAllinEvShown;
            model.AmountUnits = AmountUnits;
            return model;
        }

        public List<AmountUnits> PossibleAmountUnits
        {
            get => possibleAmountUnits;
            set => possibleAmountUnits = value;
        }

        private readonly bool isTourneyGraphOptions;
        public bool IsTourneyGraphOptions => isTourneyGraphOptions;

        private bool isNetWonShown;
        public bool IsNetWonShown
        {
            get => isNetWonShown;
            set
            {
                isNetWonShown = value;
                // Property names here are string literals, so renaming a property means updating
                // its literal too, or bindings stop seeing its changes.
                RaisePropertyChanged("IsNetWonShown");
            }
        }

        private bool isWonWithoutSdShown;
        public bool IsWonWithoutSdShown
        {
            get => isWonWithoutSdShown;
            set
            {
                isWonWithoutSdShown = value;
                RaisePropertyChanged("IsWonWithoutSdShown");
            }
        }

        private bool isWonAtSdShown;
        public bool IsWonAtSdShown
        {
            get => isWonAtSdShown;
            set
            {
                isWonAtSdShown = value;
                RaisePropertyChanged("IsWonAtSdShown");
            }
        }

        private bool isAllinEvShown;
        public bool IsAllinEvShown
        {
            get => isAllinEvShown;
            set
            {
                isAllinEvShown = value;
                RaisePropertyChanged("IsAllinEvShown");
            }
        }

        private AmountUnits amountUnits;
        public AmountUnits AmountUnits
        {
            get => amountUnits;
            set
            {
                amountUnits = value;
                RaisePropertyChanged("AmountUnits");
            }
        }
    }
}
