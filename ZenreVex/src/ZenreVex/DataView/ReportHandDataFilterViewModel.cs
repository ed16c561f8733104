/*
 * Mirrors a ReportHandDataFilter as bindable properties for an editor. SetModel copies each filter
 * field into a property, wrapping numeric ranges, the preflop range, the action filter and the
 * position sets in child view models. GetModel writes them back into a given filter instance.
 * Range child view models get this instance as their IRangeChangedObserver, so OnRangeChanged
 * turns their edits into a new filter snapshot sent to FilterChanged and to obs. The isDesignMode
 * flag stays raised while the constructor or SetModel fills properties, so OnPropertyChanged does
 * not publish partly filled filters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.FilterEditor;
using ZenreVex.Poker;
using ZenreVex.Poker.Entities;
using ZenreVex.PopupHudEditor;
using Common;

namespace ZenreVex.DataView
{
	public partial class ReportHandDataFilterViewModel : ViewModelBase<ReportHandDataFilter>, IRangeChangedObserver
	{
		#region nested Types

		/// <summary>
		/// Optional second receiver of filter snapshots; OnRangeChanged skips it through the
		/// null-conditional call when it is null.
		/// </summary>
		private readonly IReportHandDataFilterChangedObserver obs;

		#endregion

		#region public

		/// <summary>
		/// Subscribers receive the filter object built by GetModel, not this view model, so they
		/// see plain filter values.
		/// </summary>
		public event Action<ReportHandDataFilter> FilterChanged;

		/// <summary>
		/// Replaces every child view model with a new one built from the model rather than updating
		/// the existing ones. Each setter therefore raises PropertyChanged, and bindings pick up
		/// the new child instances.
		/// </summary>
		public override void SetModel(ReportHandDataFilter model)
		{
			// Held true for the whole copy so OnPropertyChanged ignores the setter notifications
			// below; it is lowered again only at the end of the method.
			isDesignMode = true;
			// FishCount, PlayersInHand, TableSize and FishVpip turn off IsRightInfinityPossible.
			// BbAmount, InitialStacksize and CurrentSessionLengthMinutes leave it at the
			// RangeViewModel default.
			FishCount = new RangeViewModel(model.FishCount, this, null)
			{
				IsRightInfinityPossible = false
			};
			// Only BbAmount also receives the BbAmount of ReportHandDataFilter.Default, both here
			// and in the constructor.
			BbAmount = new RangeViewModel(model.BbAmount, ReportHandDataFilter.Default.BbAmount, this, null);
			PlayersInHand = new RangeViewModel(model.PlayersInHand, this, null)
			{
				IsRightInfinityPossible = false
			};
			TableSize = new RangeViewModel(model.TableSize, this, null)
			{
				IsRightInfinityPossible = false
			};
			InitialStacksize = new RangeViewModel(model.InitialStacksize, this, null);
			DistanceToFish = model.DistanceToFish;
			// The property is named FishVpip, but it reads model.MaxFishVpip, and GetModel writes
			// it back to the same field.
			FishVpip = new RangeViewModel(model.MaxFishVpip, this, null)
			{
				IsRightInfinityPossible = false
			};
			CurrentSessionLengthMinutes = new RangeViewModel(model.CurrentSessionLengthMinutes, this, null);
			Room = model.Room;
			IsZoom = model.IsZoom;
			IsCap = model.IsCap;
			IsRegularTable = model.IsRegularTable;
			IsLimit = model.IsLimit;
			IsPotLimit = model.IsPotLimit;
			IsNoLimit = model.IsNoLimit;
			WentToShowdown = model.WentToShowdown;
			WonHand = model.WonHand;
			// A filter without a preflop range opens as a fresh all-false array. This matches
			// GetModel, which stores null when no cell is selected.
			PreflopRange = new PreflopRangeDialogViewModel(model.PreflopRange?.Range ?? new bool[169], null);
			SomeonePostedBlindsOutOfQueue = model.SomeonePostedBlindsOutOfQueue;
			// The action filter child view model is rebuilt from the model's action filter, with
			// true passed as its second argument.
			ActionFilter = new ReportHandDataActionFilterViewModel(model.ActionFilter, true, null);
			Positions = new PositionsDialogViewModel(model.PlayerPositions);
			PositionsOfFirstRaiser = new PositionsDialogViewModel(model.PositionsOfFirstRaiser);
			IsInPositionFlop = model.IsInPositionFlop;
			IsOutOfPositionFlop = model.IsOutOfPositionFlop;
			DatePlayedHourLeft = model.DatePlayedHourLeft;
			DatePlayedHourRight = model.DatePlayedHourRight;
			isDesignMode = false;
		}

		/// <summary>
		/// Fills the passed instance in place and returns that same instance, so callers get back
		/// their own object. Range properties are written as the result of each child's GetModel.
		/// </summary>
		public override ReportHandDataFilter GetModel(ReportHandDataFilter model)
		{
			model.Room = Room;
			model.IsZoom = IsZoom;
			model.IsCap = IsCap;
			model.IsRegularTable = IsRegularTable;
			model.IsLimit = IsLimit;
			model.IsPotLimit = IsPotLimit;
			model.CurrentSessionLengthMinutes = CurrentSessionLengthMinutes.GetModel();
			model.WonHand = WonHand;
			var range = PreflopRange.GetModel();
			// An empty selection round-trips to null instead of an empty range. For example, if
			// all cells are false, Any returns false and PreflopRange becomes null; if one cell is
			// true, a new PreflopRangeHoldem wraps the array.
			model.PreflopRange = range.Any(x => x) ? new PreflopRangeHoldem(range) : null;
			model.SomeonePostedBlindsOutOfQueue = SomeonePostedBlindsOutOfQueue;
			model.ActionFilter = ActionFilter.GetModel();
			model.PlayerPositions = Positions.GetModel();
			model.PositionsOfFirstRaiser = PositionsOfFirstRaiser.GetModel();

			model.WentToShowdown = WentToShowdown;
			model.IsNoLimit = IsNoLimit;

			model.FishCount = FishCount.GetModel();

			model.BbAmount = BbAmount.GetModel();

			model.PlayersInHand = PlayersInHand.GetModel();
			model.TableSize = TableSize.GetModel();
			model.InitialStacksize = InitialStacksize.GetModel();

			model.DistanceToFish = DistanceToFish;
			// The FishVpip range goes back into MaxFishVpip, mirroring SetModel.
			model.MaxFishVpip = FishVpip.GetModel();
			model.IsInPositionFlop = IsInPositionFlop;
			model.IsOutOfPositionFlop = IsOutOfPositionFlop;
			model.DatePlayedHourLeft = DatePlayedHourLeft;
			model.DatePlayedHourRight = DatePlayedHourRight;

			return model;
		}

		#region Fields

		/// <summary>
		/// Enumerable.Range(1, 9) yields the choices 1 through 9 for DistanceToFish.
		/// </summary>
		private readonly List<int> availableDistancesToFish = new List<int>(Enumerable.Range(1, 9));
		public List<int> AvailableDistancesToFish => availableDistancesToFish;

		/// <summary>
		/// Yields the hours 0 through 23, which cover the default bounds of DatePlayedHourLeft and
		/// DatePlayedHourRight.
		/// </summary>
		private readonly List<int> availableDaytimeHours = new List<int>(Enumerable.Range(0, 24));
		public List<int> AvailableDaytimeHours => availableDaytimeHours;

		/// <summary>
		/// Unlike the other setters, this one raises no PropertyChanged, so listeners are not told
		/// when the list is replaced.
		/// </summary>
		private List<Rooms?> availableRooms;
		public List<Rooms?> AvailableRooms
		{
			get { return availableRooms; }
			set { availableRooms = value; }
		}

		/// <summary>
		/// Nullable, so a null entry in AvailableRooms can stand for no room restriction.
		/// </summary>
		private Rooms? room;
		public Rooms? Room
		{
			get { return room; }
			set
			{
				room = value;
				RaisePropertyChanged("Room");
			}
		}

		private RangeViewModel fishCount;
		public RangeViewModel FishCount
		{
			get { return fishCount; }
			set
			{
				fishCount = value;
				RaisePropertyChanged("FishCount");
			}
		}

		private RangeViewModel bbAmount;
		public RangeViewModel BbAmount
		{
			get => bbAmount;
			set
			{
				bbAmount = value;
				RaisePropertyChanged("BbAmount");
			}
		}

		private bool isZoom;
		public bool IsZoom
		{
			get { return isZoom; }
			set
			{
				isZoom = value;
				RaisePropertyChanged("IsZoom");
			}
		}

		private bool isCap;
		public bool IsCap
		{
			get { return isCap; }
			set
			{
				isCap = value;
				RaisePropertyChanged("IsCap");
			}
		}

		private bool isRegularTable;
		public bool IsRegularTable
		{
			get { return isRegularTable; }
			set
			{
				isRegularTable = value;
				RaisePropertyChanged("IsRegularTable");
			}
		}

		private bool isLimit;
		public bool IsLimit
		{
			get { return isLimit; }
			set
			{
				isLimit = value;
				RaisePropertyChanged("IsLimit");
			}
		}

		private bool isPotLimit;
		public bool IsPotLimit
		{
			get { return isPotLimit; }
			set
			{
				isPotLimit = value;
				RaisePropertyChanged("IsPotLimit");
			}
		}

		private bool isNoLimit;
		public bool IsNoLimit
		{
			get { return isNoLimit; }
			set
			{
				isNoLimit = value;
				RaisePropertyChanged("IsNoLimit");
			}
		}

		private RangeViewModel playersInHand;
		public RangeViewModel PlayersInHand
		{
			get { return playersInHand; }
			set
			{
				playersInHand = value;
				RaisePropertyChanged("PlayersInHand");
			}
		}

		private RangeViewModel tableSize;
		public RangeViewModel TableSize
		{
			get { return tableSize; }
			set
			{
				tableSize = value;
				RaisePropertyChanged("TableSize");
			}
		}

		private RangeViewModel initialStacksize;
		public RangeViewModel InitialStacksize
		{
			get { return initialStacksize; }
			set
			{
				initialStacksize = value;
				RaisePropertyChanged("InitialStacksize");
			}
		}

		/// <summary>
		/// Tri-state: null, true and false are all kept and copied to the model unchanged.
		/// </summary>
		private bool? wentToShowdown;
		public bool? WentToShowdown
		{
			get { return wentToShowdown; }
			set
			{
				wentToShowdown = value;
				RaisePropertyChanged("WentToShowdown");
			}
		}

		private int? distanceToFish;
		public int? DistanceToFish
		{
			get { return distanceToFish; }
			set
			{
				distanceToFish = value;
				RaisePropertyChanged("DistanceToFish");
			}
		}

		private RangeViewModel fishVpip;
		public RangeViewModel FishVpip
		{
			get { return fishVpip; }
			set
			{
				fishVpip = value;
				RaisePropertyChanged("FishVpip");
			}
		}

		private RangeViewModel currentSessionLengthMinutes;
		public RangeViewModel CurrentSessionLengthMinutes
		{
			get { return currentSessionLengthMinutes; }
			set
			{
				currentSessionLengthMinutes = value;
				RaisePropertyChanged("CurrentSessionLengthMinutes");
			}
		}

		private PreflopRangeDialogViewModel preflopRange;
		public PreflopRangeDialogViewModel PreflopRange
		{
			get { return preflopRange; }
			set
			{
				preflopRange = value;
				RaisePropertyChanged("PreflopRange");
			}
		}

		private bool wonHand;
		public bool WonHand
		{
			get { return wonHand; }
			set
			{
				wonHand = value;
				RaisePropertyChanged("WonHand");
			}
		}

		private bool someonePostedBlindsOutOfQueue;
		public bool SomeonePostedBlindsOutOfQueue
		{
			get { return someonePostedBlindsOutOfQueue; }
			set
			{
				someonePostedBlindsOutOfQueue = value;
				RaisePropertyChanged("SomeonePostedBlindsOutOfQueue");
			}
		}

		private ReportHandDataActionFilterViewModel actionFilter;
		public ReportHandDataActionFilterViewModel ActionFilter
		{
			get { return actionFilter; }
			set
			{
				actionFilter = value;
				RaisePropertyChanged("ActionFilter");
			}
		}

		private PositionsDialogViewModel positions;
		public PositionsDialogViewModel Positions
		{
			get { return positions; }
			set
			{
				positions = value;
				RaisePropertyChanged("Positions");
			}
		}

		private PositionsDialogViewModel positionsOfFirstRaiser;
		public PositionsDialogViewModel PositionsOfFirstRaiser
		{
			get { return positionsOfFirstRaiser; }
			set
			{
				positionsOfFirstRaiser = value;
				RaisePropertyChanged("PositionsOfFirstRaiser");
			}
		}

		/// <summary>
		/// The backing fields are named isInPosition and isOutOfPosition, but the properties and
		/// model fields carry the Flop suffix.
		/// </summary>
		private bool isInPosition;
		public bool IsInPositionFlop
		{
			get { return isInPosition; }
			set
			{
				isInPosition = value;
				RaisePropertyChanged("IsInPositionFlop");
			}
		}

		private bool isOutOfPosition;
		public bool IsOutOfPositionFlop
		{
			get { return isOutOfPosition; }
			set
			{
				isOutOfPosition = value;
				RaisePropertyChanged("IsOutOfPositionFlop");
			}
		}

		/// <summary>
		/// The defaults 0 and 23 span the whole AvailableDaytimeHours list until SetModel copies
		/// the model's bounds.
		/// </summary>
		private int daytimeHourLeft = 0;
		public int DatePlayedHourLeft
		{
			get { return daytimeHourLeft; }
			set
			{
				daytimeHourLeft = value;
				RaisePropertyChanged("DatePlayedHourLeft");
			}
		}

		private int daytimeHourRight = 23;
		public int DatePlayedHourRight
		{
			get { return daytimeHourRight; }
			set
			{
				daytimeHourRight = value;
				RaisePropertyChanged("DatePlayedHourRight");
			}
		}
		#endregion

		#region interface realization

		/// <summary>
		/// Ignores its range argument and rebuilds the full filter each time, so one edit publishes
		/// a complete snapshot. OnPropertyChanged passes null here.
		/// </summary>
		public void OnRangeChanged(Range range)
		{
			// Uses the parameterless GetModel overload, which is not the overload defined above
			// that fills a caller's instance.
			var model = GetModel();
			FilterChanged?.Invoke(model);
			obs?.OnReportHandDataFilterChanged(model);
		}

		#endregion

		#endregion

		/// <summary>
		/// Starts true so the constructor's property assignments are not published; the constructor
		/// lowers it when it finishes.
		/// </summary>
		private bool isDesignMode = true;
		/// <summary>
		/// Builds empty child view models from null ranges, with the same IsRightInfinityPossible
		/// settings as SetModel, so the bindings have objects before any model is loaded.
		/// </summary>
		public ReportHandDataFilterViewModel()
		{
			FishCount = new RangeViewModel(null, this)
			{
				IsRightInfinityPossible = false
			};
			BbAmount = new RangeViewModel(null, ReportHandDataFilter.Default.BbAmount, this, null);
			PlayersInHand = new RangeViewModel(null, this)
			{
				IsRightInfinityPossible = false
			};
			TableSize = new RangeViewModel(null, this)
			{
				IsRightInfinityPossible = false
			};
			InitialStacksize = new RangeViewModel(null, this);
			FishVpip = new RangeViewModel(null, this)
			{
				IsRightInfinityPossible = false
			};
			ActionFilter = new ReportHandDataActionFilterViewModel();
			Positions = new PositionsDialogViewModel();
			PositionsOfFirstRaiser = new PositionsDialogViewModel();

			CurrentSessionLengthMinutes = new RangeViewModel(null, this);

			isDesignMode = false;
		}

		/// <summary>
		/// Treats any property change as a filter change by routing it through OnRangeChanged,
		/// except while isDesignMode is set.
		/// </summary>
		private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!isDesignMode)
			{
				OnRangeChanged(null);
			}
		}
	}
}
