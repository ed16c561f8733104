/*
 * Converts a report hand action filter model to and from bindable selection state, and turns a
 * model's active criteria into removable summary cells. SetModel builds one selectable row view
 * model for each option from the helper lists and marks it selected when the model's list contains
 * it. It also copies the scalar fields. GetModel writes back only the selected values and those
 * scalars. ToFilterCells reads the model it is given, not this instance's state. Every setter
 * raises a change notification.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public partial class ReportHandDataActionFilterViewModel : ViewModelBase<ReportHandDataActionFilter>
	{
		/// <summary>
		/// Each list property is replaced with a new list, so bound views are notified through the
		/// setters. A model value missing from the helper sequences gets no row, so it is dropped
		/// when this is followed by GetModel.
		/// </summary>
		public override void SetModel(ReportHandDataActionFilter model)
		{
			PreflopActionFacing = PreflopActionFacingHelper.AllPreflopActionFacingExceptOther
				.ToList(x => new PreflopActionFacingViewModel(x, model.PreflopActionFacing.Contains(x)));

			PreflopActionRows = ActionRowsHelper.AvailablePreflopRowsExceptNone
				.ToList(x => new PreflopActionRowViewModel(x, model.PreflopActionRows.Contains(x)));

			// Flop, turn and river each get separate row instances, so each street keeps its own
			// selection. Sharing one list would tie the three streets' checkboxes together.
			RiverActionRows = new List<PostflopActionRowViewModel>();
			FlopActionRows = new List<PostflopActionRowViewModel>();
			TurnActionRows = new List<PostflopActionRowViewModel>();

			// A single pass gives the three postflop lists the same order and count as the helper
			// sequence.
			foreach (PostflopActionRows row in ActionRowsHelper.AvailablePostflopRowsExceptNone)
			{
				RiverActionRows.Add(new PostflopActionRowViewModel(row, model.RiverActionRows.Contains(row)));
				FlopActionRows.Add(new PostflopActionRowViewModel(row, model.FlopActionRows.Contains(row)));
				TurnActionRows.Add(new PostflopActionRowViewModel(row, model.TurnActionRows.Contains(row)));
			}

			AllInStreet = model.AllInStreet;
			LastStreet = model.LastStreet;
			PlayersCountOnFlop = model.PlayersCountOnFlop;

			IsLastPlayersActionOnStreetPreflop = model.IsLastPlayersActionOnStreetPreflop;
			IsLastPlayersActionOnStreetFlop = model.IsLastPlayersActionOnStreetFlop;
			IsLastPlayersActionOnStreetTurn = model.IsLastPlayersActionOnStreetTurn;
			IsLastPlayersActionOnStreetRiver = model.IsLastPlayersActionOnStreetRiver;
		}

		/// <summary>
		/// Mutates and returns the passed instance rather than a copy. It needs SetModel to have
		/// run first, because the list properties are null until then. Each list is rebuilt from
		/// the selected rows in display order. For example, if two of five flop rows are ticked,
		/// FlopActionRows receives those two values.
		/// </summary>
		public override ReportHandDataActionFilter GetModel(ReportHandDataActionFilter model)
		{
			model.PreflopActionFacing = PreflopActionFacing.Where(x => x.IsSelected).ToList(x => x.Action);
			model.PreflopActionRows = PreflopActionRows.Where(x => x.IsSelected).ToList(x => x.Row);
			model.FlopActionRows = FlopActionRows.Where(x => x.IsSelected).ToList(x => x.Row);
			model.TurnActionRows = TurnActionRows.Where(x => x.IsSelected).ToList(x => x.Row);
			model.RiverActionRows = RiverActionRows.Where(x => x.IsSelected).ToList(x => x.Row);

			model.AllInStreet = AllInStreet;
			model.LastStreet = LastStreet;
			model.PlayersCountOnFlop = PlayersCountOnFlop;

			model.IsLastPlayersActionOnStreetPreflop = IsLastPlayersActionOnStreetPreflop;
			model.IsLastPlayersActionOnStreetFlop = IsLastPlayersActionOnStreetFlop;
			model.IsLastPlayersActionOnStreetTurn = IsLastPlayersActionOnStreetTurn;
			model.IsLastPlayersActionOnStreetRiver = IsLastPlayersActionOnStreetRiver;

			return model;
		}

		/// <summary>
		/// Each read allocates a new list. The elements are nullable to match the type of
		/// AllInStreet and LastStreet.
		/// </summary>
		public List<Streets?> AvailableStreets => new List<Streets?> { Streets.Preflop, Streets.Flop, Streets.Turn, Streets.River };
		/// <summary>
		/// The enum is qualified with Poker because inside this class PlayersCountOnFlop names the
		/// property, which hides the enum type.
		/// </summary>
		public List<PlayersCountOnFlop?> AvailablePlayerCounts => new List<PlayersCountOnFlop?> { Poker.PlayersCountOnFlop.Two, Poker.PlayersCountOnFlop.Three, Poker.PlayersCountOnFlop.FourOrMore };

		private Streets? allInStreet;
		private Streets? lastStreet;
		private PlayersCountOnFlop? playersCountOnFlop;
		private List<PreflopActionRowViewModel> preflopActionRows;
		private List<PostflopActionRowViewModel> flopActionRows;
		private List<PostflopActionRowViewModel> turnActionRows;
		private List<PostflopActionRowViewModel> riverActionRows;
		private List<PreflopActionFacingViewModel> preflopActionFacing;

		/// <summary>
		/// Setters notify even when the assigned value equals the current one.
		/// </summary>
		public Streets? AllInStreet
		{
			get { return allInStreet; }
			set
			{
				allInStreet = value;
				RaisePropertyChanged(nameof(AllInStreet));
			}
		}

		public Streets? LastStreet
		{
			get { return lastStreet; }
			set
			{
				lastStreet = value;
				RaisePropertyChanged(nameof(LastStreet));
			}
		}

		public PlayersCountOnFlop? PlayersCountOnFlop
		{
			get { return playersCountOnFlop; }
			set
			{
				playersCountOnFlop = value;
				RaisePropertyChanged(nameof(PlayersCountOnFlop));
			}
		}

		public List<PreflopActionRowViewModel> PreflopActionRows
		{
			get { return preflopActionRows; }
			set
			{
				preflopActionRows = value;
				RaisePropertyChanged(nameof(PreflopActionRows));
			}
		}

		public List<PostflopActionRowViewModel> FlopActionRows
		{
			get { return flopActionRows; }
			set
			{
				flopActionRows = value;
				RaisePropertyChanged(nameof(FlopActionRows));
			}
		}

		public List<PostflopActionRowViewModel> TurnActionRows
		{
			get { return turnActionRows; }
			set
			{
				turnActionRows = value;
				RaisePropertyChanged(nameof(TurnActionRows));
			}
		}

		public List<PostflopActionRowViewModel> RiverActionRows
		{
			get { return riverActionRows; }
			set
			{
				riverActionRows = value;
				RaisePropertyChanged(nameof(RiverActionRows));
			}
		}

		public List<PreflopActionFacingViewModel> PreflopActionFacing
		{
			get { return preflopActionFacing; }
			set
			{
				preflopActionFacing = value;
				RaisePropertyChanged(nameof(PreflopActionFacing));
			}
		}

		private bool isLastPlayersActionOnStreetPreflop;
		private bool isLastPlayersActionOnStreetFlop;
		private bool isLastPlayersActionOnStreetTurn;
		private bool isLastPlayersActionOnStreetRiver;

		public bool IsLastPlayersActionOnStreetPreflop
		{
			get { return isLastPlayersActionOnStreetPreflop; }
			set
			{
				isLastPlayersActionOnStreetPreflop = value;
				RaisePropertyChanged(nameof(IsLastPlayersActionOnStreetPreflop));
			}
		}

		public bool IsLastPlayersActionOnStreetFlop
		{
			get { return isLastPlayersActionOnStreetFlop; }
			set
			{
				isLastPlayersActionOnStreetFlop = value;
				RaisePropertyChanged(nameof(IsLastPlayersActionOnStreetFlop));
			}
		}

		public bool IsLastPlayersActionOnStreetTurn
		{
			get { return isLastPlayersActionOnStreetTurn; }
			set
			{
				isLastPlayersActionOnStreetTurn = value;
				RaisePropertyChanged(nameof(IsLastPlayersActionOnStreetTurn));
			}
		}

		public bool IsLastPlayersActionOnStreetRiver
		{
			get { return isLastPlayersActionOnStreetRiver; }
			set
			{
				isLastPlayersActionOnStreetRiver = value;
				RaisePropertyChanged(nameof(IsLastPlayersActionOnStreetRiver));
			}
		}

		/// <summary>
		/// An iterator, so nothing runs until it is enumerated. Cells appear in a fixed order:
		/// facing, preflop, flop, turn, river, all-in street, last street, player count. Each
		/// cell's action clears only its own criterion. It acts on the ActionFilter of the object
		/// passed when the action is invoked, not on the filter argument.
		/// </summary>
		public IEnumerable<ReportFilterCellViewModel> ToFilterCells(ReportHandDataActionFilter filter)
		{
			// Facing names are localized by looking up each enum name in the Poker resources.
			// Clearing assigns an empty list rather than null, so the Count checks here still work
			// on a later call.
			if (filter.PreflopActionFacing.Count > 0)
			{
				yield return new ReportFilterCellViewModel(
					$"{Properties.Poker.PreflopActionFacing}: {filter.PreflopActionFacing.AggregateToStr(x => PropertiesHelper<Properties.Poker>.GetValue(x.ToString()), ",")}",
					x => { x.ReportHandDataFilter.ActionFilter.PreflopActionFacing = new List<PreflopActionFacing>(); });
			}
			// The row values are joined with a comma, and "+" is appended when the last-action
			// flag is false. A null in an interpolation prints nothing. For example, two rows with
			// the flag false give "<Preflop label>: A,B+", and with the flag true give "<Preflop
			// label>: A,B".
			if (filter.PreflopActionRows.Count != 0)
			{
				yield return new ReportFilterCellViewModel(
					$"{Properties.Poker.Preflop}: {filter.PreflopActionRows.AggregateToStr(x => x.ToString(), ",")}{(filter.IsLastPlayersActionOnStreetPreflop ? null : "+")}",
					x => { x.ReportHandDataFilter.ActionFilter.PreflopActionRows = new List<PreflopActionRows>(); });
			}

			// Same pattern for each postflop street, each street using its own last-action flag.
			if (filter.FlopActionRows.Count != 0)
			{
				yield return new ReportFilterCellViewModel(
					$"{Properties.Poker.Flop}: {filter.FlopActionRows.AggregateToStr(x => x.ToString(), ",")}{(filter.IsLastPlayersActionOnStreetFlop ? null : "+")}",
					x => { x.ReportHandDataFilter.ActionFilter.FlopActionRows = new List<PostflopActionRows>(); });
			}
			if (filter.TurnActionRows.Count != 0)
			{
				yield return new ReportFilterCellViewModel(
					$"{Properties.Poker.Turn}: {filter.TurnActionRows.AggregateToStr(x => x.ToString(), ",")}{(filter.IsLastPlayersActionOnStreetTurn ? null : "+")}",
					x => { x.ReportHandDataFilter.ActionFilter.TurnActionRows = new List<PostflopActionRows>(); });
			}
			if (filter.RiverActionRows.Count != 0)
			{
				yield return new ReportFilterCellViewModel(
					$"{Properties.Poker.River}: {filter.RiverActionRows.AggregateToStr(x => x.ToString(), ",")}{(filter.IsLastPlayersActionOnStreetRiver ? null : "+")}",
					x => { x.ReportHandDataFilter.ActionFilter.RiverActionRows = new List<PostflopActionRows>(); });
			}

			// The street is printed with the enum's own name, not localized. Clearing sets it back
			// to null, which is the unset state that HasValue tests.
			if (filter.AllInStreet.HasValue)
			{
				yield return new ReportFilterCellViewModel(
					$"{Properties.Poker.AllInStreet}: {filter.AllInStreet.Value}",
					x => { x.ReportHandDataFilter.ActionFilter.AllInStreet = null; });
			}
			if (filter.LastStreet.HasValue)
			{
				yield return new ReportFilterCellViewModel(
					$"{Properties.Poker.LastStreet}: {filter.LastStreet.Value}",
					x => { x.ReportHandDataFilter.ActionFilter.LastStreet = null; });
			}
			if (filter.PlayersCountOnFlop.HasValue)
			{
				// Unlike the streets, the player count is localized by looking up its enum name in
				// the Common resources.
				yield return new ReportFilterCellViewModel(
					$"{Properties.Poker.PlayersCountOnFlop}: {PropertiesHelper<Properties.Common>.GetValue(filter.PlayersCountOnFlop.Value.ToString())}",
					x => { x.ReportHandDataFilter.ActionFilter.PlayersCountOnFlop = null; });
			}
		}
	}
}
