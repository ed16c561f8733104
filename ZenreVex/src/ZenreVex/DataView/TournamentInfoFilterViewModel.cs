/*
 * Edits a TournamentInfoFilter. SetModel wraps each range of the model in a RangeViewModel that
 * reports back to this object, and copies the bounty flag and room. Each range change rebuilds the
 * model from the current values in OnRangeChanged. That model goes both to FilterChanged
 * subscribers and to the observer passed to the constructor. OnPropertyChanged sends the same
 * notification for other property changes, except while SetModel is running and for the table-size
 * visibility flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public partial class TournamentInfoFilterViewModel : ViewModelBase<TournamentInfoFilter>, IRangeChangedObserver
	{
		public event Action<TournamentInfoFilter> FilterChanged;

		public List<Rooms?> AvailableRooms { get; set; }
		
		public override void SetModel(TournamentInfoFilter model)
		{
			// Blocks notifications from OnPropertyChanged while the properties are being replaced.
			_isInitiation = true;
			BuyIn = new RangeViewModel(model.BuyIn, this);
			InitialStacksizeInBb = new RangeViewModel(model.InitialStacksizeInBb, this);
			// Table size is the only range that does not allow an unbounded upper end.
			TableSize = new RangeViewModel(model.TableSize, this) { IsRightInfinityPossible = false };
			TotalPlayers = new RangeViewModel(model.TotalPlayers, this);
			HasBounty = model.HasBounty;
			Room = model.Room;
			_isInitiation = false;
		}

		/// <summary>
		/// Writes the current values into the given model and returns that same instance.
		/// </summary>
		public override TournamentInfoFilter GetModel(TournamentInfoFilter model)
		{
			model.BuyIn = BuyIn.GetModel();
			model.InitialStacksizeInBb = InitialStacksizeInBb.GetModel();
			model.TableSize = TableSize.GetModel();
			model.TotalPlayers = TotalPlayers.GetModel();
			model.HasBounty = HasBounty;
			model.Room = Room;

			return model;
		}

		public bool IsTournamentInfoTableSizeFitlerVisibile
		{
			get => _isTournamentInfoTableSizeFitlerVisibile;
			set
			{
				_isTournamentInfoTableSizeFitlerVisibile = value;
				RaisePropertyChanged(nameof(IsTournamentInfoTableSizeFitlerVisibile));
			}
		}

		public RangeViewModel BuyIn
		{
			get => _buyIn;
			set
			{
				_buyIn = value;
				RaisePropertyChanged(nameof(BuyIn));
			}
		}

		public RangeViewModel InitialStacksizeInBb
		{
			get => _initialStacksizeInBb;
			set
			{
				_initialStacksizeInBb = value;
				RaisePropertyChanged(nameof(InitialStacksizeInBb));
			}
		}

		public bool HasBounty
		{
			get => _hasBounty;
			set
			{
				_hasBounty = value;
				RaisePropertyChanged(nameof(HasBounty));
			}
		}

		public Rooms? Room
		{
			get => _room;
			set
			{
				_room = value;
				RaisePropertyChanged(nameof(Room));
			}
		}

		public RangeViewModel TableSize
		{
			get => _tableSize;
			set
			{
				_tableSize = value;
				RaisePropertyChanged(nameof(TableSize));
			}
		}

		public RangeViewModel TotalPlayers
		{
			get => _totalPlayers;
			set
			{
				_totalPlayers = value;
				RaisePropertyChanged(nameof(TotalPlayers));
			}
		}

		public void OnRangeChanged(Range range)
		{
			// The range argument is not used here, which lets OnPropertyChanged pass null.
			var filter = GetModel();

			FilterChanged?.Invoke(filter);

			_tournamentFilterChangedObserver?.OnTournamentFilterChanged(filter);
		}

		private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Returns while SetModel is loading values, or when only the table-size visibility
			// changed, since GetModel does not copy that flag into the model.
			if (!(!_isInitiation && e.PropertyName != nameof(IsTournamentInfoTableSizeFitlerVisibile))) return;

			OnRangeChanged(null);
		}

		public TournamentInfoFilterViewModel(ITournamentFilterChangedObserver tournamentFilterChangedObserver)
		{
			_tournamentFilterChangedObserver = tournamentFilterChangedObserver;
		}

		private readonly ITournamentFilterChangedObserver _tournamentFilterChangedObserver;

		/// <summary>
		/// True only inside SetModel.
		/// </summary>
		private bool _isInitiation = false;

		private bool _isTournamentInfoTableSizeFitlerVisibile;

		private RangeViewModel _buyIn;

		private RangeViewModel _initialStacksizeInBb;

		private bool _hasBounty;

		private Rooms? _room;

		private RangeViewModel _tableSize;

		private RangeViewModel _totalPlayers;
	}
}
