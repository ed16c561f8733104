/*
 * Exposes a PlayersTournametnsFilter as six RangeViewModel properties for binding and reports
 * edits through FilterChanged. SetModel creates one child per Range and subscribes
 * RangeChangedHandler to it, so any later child property change sends a snapshot built by GetModel
 * to subscribers. ResetExecute rebuilds the children from a new filter and raises FilterChanged
 * with another new filter.
 */
using System;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.Database
{
    public class PlayersTournamentsFilterViewModel : global::Common.ViewModelBase<PlayersTournametnsFilter>
    {
        public PlayersTournamentsFilterViewModel(PlayersTournametnsFilter model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        /// <summary>
        /// Receives a model snapshot on every child change and a freshly constructed filter on
        /// reset; with no subscriber both paths do nothing.
        /// </summary>
        public event Action<PlayersTournametnsFilter> FilterChanged;

        /// <summary>
        /// HandsRange and TournamentsCountRange forbid an infinite lower end, VpipRange and
        /// PfrRange forbid both infinite ends, and WonRange and RoiRange allow both; flags are set
        /// before subscribing, so this raises no FilterChanged.
        /// </summary>
        public override void SetModel(PlayersTournametnsFilter model)
        {
            HandsRange = RangeVMFactory(model.HandsRange, false);
            VpipRange = RangeVMFactory(model.VpipRange, false, false);
            PfrRange = RangeVMFactory(model.PfrRange, false, false);
            WonRange = RangeVMFactory(model.WonRange);
            RoiRange = RangeVMFactory(model.RoiRange);
            TournamentsCountRange = RangeVMFactory(model.TournamentsCountRange, false);
        }

        /// <summary>
        /// Writes the six children back into the given instance and returns it; the assignment
        /// order differs from SetModel but each field is independent.
        /// </summary>
        public override PlayersTournametnsFilter GetModel(PlayersTournametnsFilter model)
        {
            model.HandsRange = HandsRange.GetModel();
            model.VpipRange = VpipRange.GetModel();
            model.PfrRange = PfrRange.GetModel();
            model.WonRange = WonRange.GetModel();
            model.TournamentsCountRange = TournamentsCountRange.GetModel();
            model.RoiRange = RoiRange.GetModel();
            return model;
        }

        public ICommand ResetCommand
        {
            get { return new RelayCommand(ResetExecute); }
        }

        /// <summary>
        /// The filter passed to SetModel and the one sent to subscribers are separate instances
        /// with the same default ranges.
        /// </summary>
        public void ResetExecute()
        {
            SetModel(new PlayersTournametnsFilter());
            if (FilterChanged == null)
                return;
            FilterChanged(new PlayersTournametnsFilter());
        }


        /// <summary>
        /// Uses the parameterless GetModel from the base class to build the value sent to
        /// subscribers.
        /// </summary>
        private void OnFilterChangesCausedByUserAction()
        {
            if (FilterChanged != null)
                FilterChanged(GetModel());
        }


        private RangeViewModel _handsRange;

        public RangeViewModel HandsRange
        {
            get { return _handsRange; }
            set
            {
                _handsRange = value;
                RaisePropertyChanged("HandsRange");
            }
        }

        private RangeViewModel _vpipRange;
        public RangeViewModel VpipRange
        {
            get { return _vpipRange; }
            set
            {
                _vpipRange = value;
                RaisePropertyChanged("VpipRange");
            }
        }

        private RangeViewModel _pfrRange;
        public RangeViewModel PfrRange
        {
            get { return _pfrRange; }
            set
            {
                _pfrRange = value;
                RaisePropertyChanged("PfrRange");
            }
        }

        private RangeViewModel _wonRange;
        public RangeViewModel WonRange
        {
            get { return _wonRange; }
            set
            {
                _wonRange = value;
                RaisePropertyChanged("WonRange");
            }
        }

        private RangeViewModel _tournamentsCountRange;
        public RangeViewModel TournamentsCountRange
        {
            get { return _tournamentsCountRange; }
            set
            {
                _tournamentsCountRange = value;
                RaisePropertyChanged("TournamentsCountRange");
            }
        }

        private RangeViewModel _roiRange;
        public RangeViewModel RoiRange
        {
            get { return _roiRange; }
            set
            {
                _roiRange = value;
                RaisePropertyChanged("RoiRange");
            }
        }

        /// <summary>
        /// Each call makes a new RangeViewModel wrapping the given Range, sets which ends may be
        /// infinite and attaches RangeChangedHandler before returning it.
        /// </summary>
        private RangeViewModel RangeVMFactory(ZenreVex.Common.Range model, bool leftInfinityPossible = true, bool rightInfinityPossible = true)
        {
            RangeViewModel rvm = new RangeViewModel(model);
            rvm.IsRightInfinityPossible = rightInfinityPossible;
            rvm.IsLeftInfinityPossible = leftInfinityPossible;
            rvm.PropertyChanged += RangeChangedHandler;
            return rvm;
        }

        /// <summary>
        /// Ignores the sender and property name, so any change on any child triggers a
        /// notification.
        /// </summary>
        private void RangeChangedHandler(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnFilterChangesCausedByUserAction();
        }
    }
}
