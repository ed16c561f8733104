/*
 * Mirrors WinGraphOptions for the tournament win-graph settings UI. SetModel copies the model's
 * flags and amount units into bindable properties, and GetModel writes them back into the given
 * model and returns it. Each flag and unit setter raises a property change. OnPropertyChanged
 * turns any change other than IsHandWinningsMode into a GraphOptionsChanged notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Common;

namespace ZenreVex.DataView
{
    public partial class TournamentWinGraphOptionsViewModel : ViewModelBase<WinGraphOptions>
    {
        /// <summary>
        /// Carries no arguments, so listeners learn only that some option other than
        /// IsHandWinningsMode changed.
        /// </summary>
        public event Action GraphOptionsChanged;

        /// <summary>
        /// Setting AmountUnits here also updates IsHandWinningsMode through its setter.
        /// </summary>
        public override void SetModel(WinGraphOptions model)
        {
            IsNetWonShown = model.IsNetWonShown;
            IsWonWithoutSdShown = model.IsWonWithoutSdShown;
            IsWonAtSdShown = model.IsWonAtSdShown;
            IsAllinEvShown = model.IsAllinEvShown;
            AmountUnits = model.AmountUnits;
        }

        public override WinGraphOptions GetModel(WinGraphOptions model)
        {
            model.IsNetWonShown = IsNetWonShown;
            model.IsWonWithoutSdShown = IsWonWithoutSdShown;
            model.IsWonAtSdShown = IsWonAtSdShown;
            model.IsAllinEvShown = IsAllinEvShown;
            model.AmountUnits = AmountUnits;
            return model;
        }

        /// <summary>
        /// Unlike the other properties, replacing this list raises no change notification.
        /// </summary>
        public List<AmountUnits> PossibleAmountUnits
        {
            get { return _possibleAmountUnits; }
            set
            {
                _possibleAmountUnits = value;
            }
        }

        private System.Collections.Generic.List<AmountUnits> _possibleAmountUnits;

        public bool IsNetWonShown
        {
            get { return _isNetWonShown; }
            set
            {
                _isNetWonShown = value;
                RaisePropertyChanged("IsNetWonShown");
            }
        }

        private bool _isNetWonShown;

        public bool IsWonWithoutSdShown
        {
            get { return _isWonWithoutSdShown; }
            set
            {
                _isWonWithoutSdShown = value;
                RaisePropertyChanged("IsWonWithoutSdShown");
            }
        }

        private bool _isWonWithoutSdShown;

        public bool IsWonAtSdShown
        {
            get { return _isWonAtSdShown; }
            set
            {
                _isWonAtSdShown = value;
                RaisePropertyChanged("IsWonAtSdShown");
            }
        }

        private bool _isWonAtSdShown;

        public bool IsAllinEvShown
        {
            get { return _isAllinEvShown; }
            set
            {
                _isAllinEvShown = value;
                RaisePropertyChanged("IsAllinEvShown");
            }
        }

        private bool _isAllinEvShown;

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // IsHandWinningsMode is derived from AmountUnits, so its change is skipped. The
            // AmountUnits change that follows it still fires the event once.
            if (e.PropertyName != nameof(IsHandWinningsMode))
                GraphOptionsChanged?.Invoke();
        }

        public AmountUnits AmountUnits
        {
            get => _amountUnits;
            set
            {
                _amountUnits = value;
                // Bindings see IsHandWinningsMode change before AmountUnits. For example, BigBlind
                // or Chip sets it true, and any other unit sets it false.
                IsHandWinningsMode = value == AmountUnits.BigBlind || value == AmountUnits.Chip;
                RaisePropertyChanged(nameof(AmountUnits));
            }
        }

        private AmountUnits _amountUnits;

        public bool IsHandWinningsMode
        {
            get => _isHandWinningsMode;
            set
            {
                _isHandWinningsMode = value;
                RaisePropertyChanged(nameof(IsHandWinningsMode));
            }
        }
        private bool _isHandWinningsMode;
    }
}
