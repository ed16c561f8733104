/*
 * Exposes a PlayersCashFilter as eight RangeViewModel properties for binding and reports edits
 * through FilterChanged. SetModel builds one child view model per Range, each subscribed to
 * RangeChangedHandler. A change to any child then produces a fresh snapshot via GetModel and hands
 * it to subscribers. ResetExecute rebuilds the children from a new filter and announces that
 * filter.
 */
using System;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.Database
{
	public class PlayersCashFilterViewModel : global::Common.ViewModelBase<PlayersCashFilter>
	{
		public PlayersCashFilterViewModel(PlayersCashFilter model, bool setModel = true, object parent = null) : base(model, setModel, parent)
		{
		}

		/// <summary>
		/// Raised with a model snapshot after any child range changes, and with a new
		/// PlayersCashFilter on reset; nothing is raised when no handler is attached.
		/// </summary>
		public event Action<PlayersCashFilter> FilterChanged;

		/// <summary>
		/// Replaces all eight children; the infinity flags are set before the handler is attached,
		/// so building them does not raise FilterChanged, only later edits do.
		/// </summary>
		public override void SetModel(PlayersCashFilter model)
		{
			HandsRange = RangeVMFactory(model.HandsRange, false);
			VpipRange = RangeVMFactory(model.VpipRange, false, false);
			PfrRange = RangeVMFactory(model.PfrRange, false, false);
			WonRange = RangeVMFactory(model.WonRange);
			WonEvRange = RangeVMFactory(model.WonEvRange);
			WinRateRange = RangeVMFactory(model.WinRateRange);
			EvWinRateRange = RangeVMFactory(model.EvWinRateRange);
			WonFromHeroRange = RangeVMFactory(model.WonFromHeroRange);
		}

		/// <summary>
		/// Copies each child's current Range into the given model and returns that same instance.
		/// </summary>
		public override PlayersCashFilter GetModel(PlayersCashFilter model)
		{
			model.HandsRange = HandsRange.GetModel();
			model.VpipRange = VpipRange.GetModel();
			model.PfrRange = PfrRange.GetModel();
			model.WonRange = WonRange.GetModel();
			model.WonEvRange = WonEvRange.GetModel();
			model.WinRateRange = WinRateRange.GetModel();
			model.EvWinRateRange = EvWinRateRange.GetModel();
			model.WonFromHeroRange = WonFromHeroRange.GetModel();
			return model;
		}

		public ICommand ResetCommand
		{
			get { return new RelayCommand(ResetExecute); }
		}

		/// <summary>
		/// Subscribers receive a second new instance, not the one passed to SetModel.
		/// </summary>
		public void ResetExecute()
		{
			SetModel(new PlayersCashFilter());
			if (FilterChanged == null)
				return;
			FilterChanged(new PlayersCashFilter());
		}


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

		private RangeViewModel _wonEvRange;
		public RangeViewModel WonEvRange
		{
			get { return _wonEvRange; }
			set
			{
				_wonEvRange = value;
				RaisePropertyChanged("WonEvRange");
			}
		}

		private RangeViewModel _winRateRange;
		public RangeViewModel WinRateRange
		{
			get { return _winRateRange; }
			set
			{
				_winRateRange = value;
				RaisePropertyChanged("WinRateRange");
			}
		}

		private RangeViewModel _evWinRateRange;
		public RangeViewModel EvWinRateRange
		{
			get { return _evWinRateRange; }
			set
			{
				_evWinRateRange = value;
				RaisePropertyChanged("EvWinRateRange");
			}
		}

		private RangeViewModel _wonFromHeroRange;
		public RangeViewModel WonFromHeroRange
		{
			get { return _wonFromHeroRange; }
			set
			{
				_wonFromHeroRange = value;
				RaisePropertyChanged("WonFromHeroRange");
			}
		}

		/// <summary>
		/// For example, (model.VpipRange, false, false) yields a range whose ends may not be
		/// infinite, while HandsRange passes only false for the left end, allowing an infinite
		/// upper bound.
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
		/// Reacts to every property name alike, so any change on a child range leads to a
		/// notification.
		/// </summary>
		private void RangeChangedHandler(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
		{
			OnFilterChangesCausedByUserAction();
		}
	}
}
