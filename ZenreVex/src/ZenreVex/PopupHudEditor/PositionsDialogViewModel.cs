/*
 * Keeps a set of poker seat positions in one flags value in step with eleven bindable checkbox
 * flags. SetModel splits the flags value into the booleans, GetModel rebuilds it from them, and
 * the check-all and uncheck-all handlers set every flag in one step. OnSomePositionChanged keeps
 * IsAllPositionsSelected true only while all eleven positions are checked. Every setter raises
 * PropertyChanged even when the value is unchanged, so bound views refresh on each assignment.
 */
using System.Windows.Input;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.PopupHudEditor
{
    public partial class PositionsDialogViewModel : ViewModelBase<Positions>
    {
        #region Overrides of ViewModelBase<Positions>

        /// <summary>
        /// Each flag is tested on its own by masking, so for BTN|CO only IsBTN and IsCO become true
        /// and the other nine are cleared. Any flag not in the set is always cleared, never left
        /// over from earlier state.
        /// </summary>
        public override void SetModel(Positions model)
        {
            IsBB = (model & Positions.BB) != 0;
            IsBTN = (model & Positions.BTN) != 0;
            IsCO = (model & Positions.CO) != 0;
            IsMP = (model & Positions.MP) != 0;
            IsMP1 = (model & Positions.MP1) != 0;
            IsMP2 = (model & Positions.MP2) != 0;
            IsSB = (model & Positions.SB) != 0;
            IsUTG = (model & Positions.UTG) != 0;
            IsUTG1 = (model & Positions.UTG1) != 0;
            IsUTG2 = (model & Positions.UTG2) != 0;
            IsStraddle = (model & Positions.Straddle) != 0;
        }

        public override Positions GetModel(Positions model)
        {
            // The incoming value is discarded so that the result reflects only the checkboxes. Any
            // bit outside these eleven positions is not carried back to the caller.
            model = 0;

            if (IsBB)
                model |= Positions.BB;

            if (IsBTN)
                model |= Positions.BTN;

            if (IsCO)
                model |= Positions.CO;

            if (IsMP)
                model |= Positions.MP;

            if (IsMP1)
                model |= Positions.MP1;

            if (IsMP2)
                model |= Positions.MP2;

            if (IsUTG)
                model |= Positions.UTG;

            if (IsUTG1)
                model |= Positions.UTG1;

            if (IsUTG2)
                model |= Positions.UTG2;

            if (IsSB)
                model |= Positions.SB;

            if (IsStraddle)
                model |= Positions.Straddle;

            return model;
        }

        #endregion

        #region Properties

        public bool IsBB
        {
            get { return _isBB; }
            set
            {
                _isBB = value;
                RaisePropertyChanged("IsBB");
            }
        }

        public bool IsSB
        {
            get { return _isSB; }
            set
            {
                _isSB = value;
                RaisePropertyChanged("IsSB");
            }
        }

        public bool IsBTN
        {
            get { return _isBTN; }
            set
            {
                _isBTN = value;
                RaisePropertyChanged("IsBTN");
            }
        }

        public bool IsCO
        {
            get { return _isCO; }
            set
            {
                _isCO = value;
                RaisePropertyChanged("IsCO");
            }
        }

        public bool IsMP2
        {
            get { return _isMP2; }
            set
            {
                _isMP2 = value;
                RaisePropertyChanged("IsMP2");
            }
        }

        public bool IsMP1
        {
            get { return _isMP1; }
            set
            {
                _isMP1 = value;
                RaisePropertyChanged("IsMP1");
            }
        }

        public bool IsMP
        {
            get { return _isMP; }
            set
            {
                _isMP = value;
                RaisePropertyChanged("IsMP");
            }
        }

        public bool IsStraddle
        {
            get { return _isStraddle; }
            set
            {
                _isStraddle = value;
                RaisePropertyChanged("IsStraddle");
            }
        }

        public bool IsUTG2
        {
            get { return _isUTG2; }
            set
            {
                _isUTG2 = value;
                RaisePropertyChanged("IsUTG2");
            }
        }

        public bool IsUTG1
        {
            get { return _isUTG1; }
            set
            {
                _isUTG1 = value;
                RaisePropertyChanged("IsUTG1");
            }
        }

        public bool IsUTG
        {
            get { return _isUTG; }
            set
            {
                _isUTG = value;
                RaisePropertyChanged("IsUTG");
            }
        }

        /// <summary>
        /// Derived state: OnSomePositionChanged recomputes it from the eleven position flags, but
        /// assigning it directly does not change those flags.
        /// </summary>
        public bool IsAllPositionsSelected
        {
            get { return _isAllPositionsSelected; }
            set
            {
                _isAllPositionsSelected = value;
                RaisePropertyChanged("IsAllPositionsSelected");
            }
        }

        #endregion

        #region Commands

        public ICommand CheckAllCommand { get; set; }

        /// <summary>
        /// Each assignment raises its own PropertyChanged, so a listener such as
        /// OnSomePositionChanged runs once per position and sees a partly checked set until the
        /// last line.
        /// </summary>
        private void OnCheckAll()
        {
            IsBB = true;
            IsSB = true;
            IsBTN = true;
            IsCO = true;
            IsMP = true;
            IsMP1 = true;
            IsMP2 = true;
            IsUTG = true;
            IsUTG1 = true;
            IsUTG2 = true;
            IsStraddle = true;
        }

        public ICommand UncheckAllCommand { get; set; }

        /// <summary>
        /// As with check-all, each cleared flag raises its own notification. IsAllPositionsSelected
        /// can therefore turn false on the first line rather than the last.
        /// </summary>
        private void OnUncheckAll()
        {
            IsBB = false;
            IsSB = false;
            IsBTN = false;
            IsCO = false;
            IsMP = false;
            IsMP1 = false;
            IsMP2 = false;
            IsUTG = false;
            IsUTG1 = false;
            IsUTG2 = false;
            IsStraddle = false;
        }

        #endregion

        private void OnSomePositionChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Setting IsAllPositionsSelected below raises PropertyChanged again, and this filter
            // stops that notification from re-entering the recomputation.
            if (e.PropertyName != nameof(IsAllPositionsSelected))
            {
                // The comparison needs all eleven flags to be set together. If ten are set and
                // IsStraddle is not, the values differ, so the result is false.
                bool newValue = GetModel() == (Positions.Straddle | Positions.UTG | Positions.UTG1 |
                                               Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN |
                                               Positions.SB | Positions.BB);

                // Assigning only on a real change avoids an extra PropertyChanged, because the
                // setter raises one even for an equal value.
                if (newValue != IsAllPositionsSelected)
                {
                    IsAllPositionsSelected = newValue;
                }
            }
        }

        #region Private methods and properties

        private bool _isBB;

        private bool _isSB;

        private bool _isBTN;

        private bool _isCO;

        private bool _isMP2;

        private bool _isMP1;

        private bool _isMP;

        private bool _isStraddle;

        private bool _isUTG2;

        private bool _isUTG1;

        private bool _isUTG;

        private bool _isAllPositionsSelected;

        #endregion
    }
}
