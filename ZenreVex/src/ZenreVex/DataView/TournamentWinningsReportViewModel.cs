/*
 * Builds a tournament winnings report by grouping each player tournament summary into rows, and
 * adds per-row and overall totals of winnings and finishing places. Update runs GetData on a
 * background task while holding a lock on Psd, then refills Rows and the two summaries once the
 * task finishes. Selecting a row builds and loads a graph from that row's tournaments and their
 * hand data, also under the Psd lock. Export and show-hands actions collect hands for one row or
 * for all rows through the row's own lookups against Psd.ReportData and the active filter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Database;
using ZenreVex.Database.Interfaces;
using ZenreVex.Database.Providers;
using ZenreVex.DataView.HandList;
using ZenreVex.Poker;
using Microsoft.Practices.Prism;
using Common;

namespace ZenreVex.DataView
{
	public partial class TournamentWinningsReportViewModel : ReportViewModel
	{
		/// <summary>
		/// Decides which row each tournament belongs to; when it returns null for a tournament,
		/// that tournament is left out of both the rows and the totals.
		/// </summary>
		private readonly ITournamentSummaryGroupPolicy groupPolicy;
		private IPlayersProvider players;
		private IReportRowTitleConverter converter;
		private ICustomSorter firstColumnSorter;
		private TournamentInfoRepository tournamentRepository;
		private string firstColumnHeader;
		private ObservableCollection<TournamentWinningsRow> rows;
		private ListCollectionView rowsView;
		private TournamentsWinData summary;
		private TournamentsPlacesData placesSummary;
		private TournamentWinningsRow selectedRow;
		private TournamentsWinGraphViewModel selectedRowGraph;

		private RelayCommand<TournamentWinningsRow> exportHandsFromRowCommand;
		private RelayCommand<TournamentWinningsRow> showHandsCommand;

		public IPlayersProvider Players
		{
			get { return players; }
			set { players = value; }
		}

		public IReportRowTitleConverter IReportRowTitleConverter
		{
			get { return converter; }
			set { converter = value; }
		}

		public ICustomSorter FirstColumnSorter 
		{
			get { return firstColumnSorter; } 
			set { firstColumnSorter = value; } 
		}

		public string FirstColumnHeader
		{
			get { return firstColumnHeader; } 
			set { firstColumnHeader = value; } 
		}

		public ObservableCollection<TournamentWinningsRow> Rows
		{
			get { return rows; }
			set
			{
				rows = value;
				RaisePropertyChanged("Rows");
			}
		}

		public ListCollectionView RowsView
		{
			get { return rowsView; }
			set
			{
				rowsView = value;
				RaisePropertyChanged("RowsView");
			}
		}

		public TournamentsWinData Summary
		{
			get
			{
				return summary;
			}

			set
			{
				summary = value;
				RaisePropertyChanged("Summary");
			}
		}

		public TournamentsPlacesData PlacesSummary
		{
			get
			{
				return placesSummary;
			}

			set
			{
				placesSummary = value;
				RaisePropertyChanged("PlacesSummary");
			}
		}

		/// <summary>
		/// The overall Summary is added up in this main currency, while each row uses the currency
		/// of its group key when that key has one.
		/// </summary>
		public Currencies SummaryCurrency
		{
			get { return ConfigCurrencies.I.MainCurrency; }
		}

		public TournamentWinningsRow SelectedRow
		{
			get
			{
				return selectedRow;
			}

			set
			{
				// The change check happens before assignment, so the graph is rebuilt only for a
				// different row, but PropertyChanged is raised on every set.
				var isChanged = selectedRow != value;

				selectedRow = value;

				RaisePropertyChanged("SelectedRow");

				if (isChanged)
				{
					OnSelectedRowChanged(value);
				}
			}
		}

		public TournamentsWinGraphViewModel SelectedRowGraph
		{
			get
			{
				return selectedRowGraph;
			}

			set
			{
				selectedRowGraph = value;
				RaisePropertyChanged("SelectedRowGraph");
			}
		}

		public ICommand ExportAllHandsCommand
		{
			// Each read of this property creates a new RelayCommand instance.
			get { return new RelayCommand(ExportAllHands); }
		}

		public RelayCommand<TournamentWinningsRow> ExportHandsFromRowCommand 
		{
			get { return exportHandsFromRowCommand; }
			set { exportHandsFromRowCommand = value; }
		}

		public RelayCommand<TournamentWinningsRow> ShowHandsCommand 
		{
			get { return showHandsCommand; }
			set { showHandsCommand = value; }
		}

		/// <summary>
		/// Does nothing when Psd or its tournament summaries are null. Setting SelectedRow to null
		/// first clears any graph built for the old rows, and each run gets a fresh
		/// CancellationTokenSource.
		/// </summary>
		public async override void Update()
		{
			TournamentsWinData localSummary = null;
			TournamentsPlacesData localPlacesData = null;

			if (Psd?.TournamentSummaries != null)
			{
				IsUpdated = false;
				IsUpdating = true;
				SelectedRow = null;
				CancellationTokenSource = new CancellationTokenSource();

				// The out values are written into locals inside the task and read only after the
				// await. If GetData returns null because of cancellation, the previous rows and
				// summaries stay in place, but the updating flags are still reset.
				var data2 = await Task.Factory.StartNew(
					() =>
					{
						lock (Psd)
						{
							return GetData(
								Psd.TournamentSummaries,
								CancellationTokenSource.Token,
								DateRangeDialog.GetModel(),
								groupPolicy,
								out localSummary,
								out localPlacesData);
						}
					} );

				if (data2 != null)
				{
					// The existing collection is cleared and refilled in place, so bindings to
					// this same ObservableCollection instance stay attached.
					Rows.Clear();
					Rows.AddRange(data2);
					Summary = localSummary;
					PlacesSummary = localPlacesData;
				}

				IsUpdating = false;
				IsUpdated = true;
			}
		}

		/// <summary>
		/// Takes the Psd lock while gathering summaries and hand data, then awaits LoadAsync after
		/// the lock is released, because C# does not allow await inside a lock body. A null row or
		/// a row with no ids clears the graph.
		/// </summary>
		private async void OnSelectedRowChanged(TournamentWinningsRow row)
		{
			if ((row?.TounamentsIds?.Count ?? 0) > 0)
			{
				lock (Psd)
				{
					// The hash set keeps the membership test cheap while scanning all tournament
					// hand data.
					var tournamentIdsHashSet = row.TounamentsIds.ToHashSet();
					var summaries = row.TounamentsIds.Select(GetPlayerTournamentSummary).ToList();
					var allHands = Psd.ReportData;
					// Stays null when Psd.ReportData is null.
					List<ReportHandData> handDatas = allHands?.TourneysDatas.Where(x => tournamentIdsHashSet.Contains(x.TournamentId)).ToList();
					SelectedRowGraph = new TournamentsWinGraphViewModel(summaries, handDatas, row.Currency, null);
				}
				await SelectedRowGraph.LoadAsync();
			}
			else
			{
				SelectedRowGraph = null;
			}
		}

		private List<TournamentWinningsRow> GetData(
			PlayerTournamentSummaries summaries,
			CancellationToken token,
			ReportDateRange dateRange,
			ITournamentSummaryGroupPolicy policy,
			out TournamentsWinData summary,
			out TournamentsPlacesData placesData)
		{
			// Rows are keyed by the group object from the policy, so the key's equality decides
			// which tournaments share a row.
			var rows = new Dictionary<object, TournamentWinningsRow>();
			summary = new TournamentsWinData();
			placesData = new TournamentsPlacesData();

			var filter = FilterState.ActiveFilter;
			// A null filter counts as matching every tournament, so the per-tournament filter
			// check is skipped.
			bool shouldHitAll = filter?.HitsAllTournaments() ?? true;

			foreach (var tournamentSummary in summaries.GetAllSummariesSorted())
			{
				// Cancellation is checked once per tournament, and null tells Update to keep its
				// current data.
				if (token.IsCancellationRequested)
					return null;

				var tournamenInfo = tournamentRepository.Get(tournamentSummary.TournamentId);

				// A tournament with no stored info is dropped before filtering and adds nothing to
				// the totals.
				if (tournamenInfo == null)
					continue;

				if (!shouldHitAll)
				{
					if (!filter.HitsTournament(tournamentSummary, tournamenInfo))
						continue;
				}

				if (!dateRange.Intersects(tournamentSummary.DateStart, tournamentSummary.DateEnd))
					continue;

				var rowData = policy.GetGroup(tournamentSummary, tournamenInfo);

				if (rowData == null)
					continue;

				// A group key that carries a currency sets the row's currency. Otherwise the main
				// currency is used.
				var currency = rowData is IHasCurrency
					? ((IHasCurrency)rowData).Currency
					: ConfigCurrencies.I.MainCurrency;

				TournamentWinningsRow row = null;
				// For example, the first tournament in a group creates a row with ids {id1}, and a
				// later tournament with an equal key appends id2 along with its winnings and
				// place.
				if (rows.TryGetValue(rowData, out row))
				{
					row.TounamentsIds.Add(tournamentSummary.TournamentId);
					row.WinningsData.Add(tournamentSummary, tournamenInfo, currency);
					row.PlacesData.AddPlace(tournamentSummary.Place);
				}
				else
				{
					rows.Add(rowData, new TournamentWinningsRow
					{
						Title = rowData,
						TounamentsIds = new List<long>{tournamentSummary.TournamentId},
						WinningsData = new TournamentsWinData().Add(tournamentSummary, tournamenInfo, currency),
						Currency = currency,
						PlacesData = new TournamentsPlacesData().AddPlace(tournamentSummary.Place)
					});
				}

				// The overall totals include every tournament that passed the checks above,
				// whichever row it joined.
				placesData.AddPlace(tournamentSummary.Place);
				summary.Add(tournamentSummary, tournamenInfo, SummaryCurrency);
			}

			return rows.Values.ToList();
		}

		private async void ExportAllHands()
		{
			// Collects hand ids from every row into one sequence for the export dialog.
			var betHands = Rows.SelectMany(GetHandsIds);
			await new ExportHandsHelper().ExportWithDialog(betHands, global::Common.Workflow.Get<TournamentSummaryRepository>(), true);
		}

		private async void ExportHandsFromRow(TournamentWinningsRow row)
		{
			if (row == null)
				return;

			await new ExportHandsHelper().ExportWithDialog(GetHandsIds(row), global::Common.Workflow.Get<TournamentSummaryRepository>(), true);
		}

		private void ShowHands(TournamentWinningsRow row)
		{
			if (row != null)
			{
				// Hands are picked from Psd.ReportData using the active filter, and the window
				// opens without blocking, centered on the mouse.
				var dataContext = new HandsTabsViewModel(row.GetReportHandDatas(Psd.ReportData, FilterState?.ActiveFilter).ToList(), new FirstHitePlayerProvider(Players), Psd, null);
				var handsWindow = new HandsTabsWindow {DataContext = dataContext}.SetOpenInCenterMouse<HandsTabsWindow>();
				handsWindow.Show();
			}
		}

		/// <summary>
		/// Called by OnSelectedRowChanged while it holds the Psd lock.
		/// </summary>
		private PlayerTournamentSummary GetPlayerTournamentSummary(long tournamentId)
		{
			return Psd.TournamentSummaries.GetSummary(tournamentId);
		}

		private IEnumerable<int> GetHandsIds(TournamentWinningsRow row)
		{
			return row.GetHandsIds(Psd.ReportData, FilterState?.ActiveFilter);
		}
	}
}
