/*
 * Orders winnings-report rows by game type or by stack-size range, turns stack-size ranges into
 * row titles, groups hand data by room, and drives the reports window's view model. The view model
 * keeps separate cash and tournament report lists, each with its own remembered selection, and
 * copies the active tab's selection into SelectedReport. Changing SelectedReport cancels the old
 * report's unfinished update and starts the new one's. A player or alias change waits for
 * tournament info, fetches combined statistics, marks every report stale with the new data, then
 * updates only the selected report. Hands involving a selected player set IsRefreshRequired, which
 * the refresh check reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public class ResultsReportSorter : ICustomSorter, IComparer
	{
		public int Compare(object x, object y)
		{
			ReportGameType xRowGameType = ((WinningsReportRow)x).Title.Cast<ReportGameType>();
			ReportGameType yRowGameType = ((WinningsReportRow)y).Title.Cast<ReportGameType>();
			// The sign is +1 for ascending and -1 for descending, and every tie-breaker returns it
			// when x ranks higher. Keys are checked in order: BBAmount, then TableSize, then the
			// no-limit, pot-limit, limit, zoom and cap flags. For the flags, a row with the flag
			// set ranks higher. For example, ascending with x at 2 BB and y at 1 BB returns 1, so
			// x sorts after y.
			int result = SortDirection == ListSortDirection.Ascending ? 1 : -1;
			if (xRowGameType.BBAmount != yRowGameType.BBAmount)
			{
				return xRowGameType.BBAmount > yRowGameType.BBAmount ? result : -result;
			}
			else
			if (xRowGameType.TableSize != yRowGameType.TableSize)
			{
				return xRowGameType.TableSize > yRowGameType.TableSize ? result : -result;
			}
			else
			if (xRowGameType.IsNoLimit != yRowGameType.IsNoLimit)
			{
				if (xRowGameType.IsNoLimit)
				{
					return result;
				}
				return -result;
			}
			else
			if (xRowGameType.IsPotLimit != yRowGameType.IsPotLimit)
			{
				if (!xRowGameType.IsPotLimit)
				{
					return -result;
				}
				return result;
			}
			else
			if (xRowGameType.IsLimit != yRowGameType.IsLimit)
			{
				if (!xRowGameType.IsLimit)
				{
					return -result;
				}
				return result;
			}
			else
			if (xRowGameType.IsZoom != yRowGameType.IsZoom)
			{
				if (!xRowGameType.IsZoom)
				{
					return -result;
				}
				return result;
			}
			else
			if (xRowGameType.IsCap != yRowGameType.IsCap)
			{
				if (xRowGameType.IsCap)
				{
					return result;
				}
				return -result;
			}
			// Every key matched, so the rows tie.
			return 0;
		}

		public ListSortDirection SortDirection { get; set; }
	}

	public class RoomsReportPolicy : IReportGroupPolicy
	{
		public object GetGroup(ReportHandData reportHandData)
		{
			return reportHandData.Room;
		}
	}

	public class StacksizeReportRowTitleConverter : IReportRowTitleConverter
	{
		public string Convert(object rowTitle)
		{
			Range range = (Range)rowTitle;
			// The '-' is joined to Right before the ternary picks, so Left 20 and Right 40 gives
			// "20-40 bb". An infinite Right gives "20+ bb".
			return string.Format("{0}{1} bb", range.Left, double.IsPositiveInfinity(range.Right) ? "+" : "-" + range.Right);
		}

		public bool CanConvert(object rowTitle)
		{
			return rowTitle is Range;
		}
	}

	public class StacksizeReportSorter : ICustomSorter, IComparer
	{
		public ListSortDirection SortDirection { get; set; }

		public int Compare(object x, object y)
		{
			Range xRange = ((WinningsReportRow)x).Title.Cast<Range>();
			Range yRange = ((WinningsReportRow)y).Title.Cast<Range>();
			double compareResult;
			// Only the left bounds are compared. Descending swaps the operands, and equal left
			// bounds tie at 0.
			if (SortDirection != ListSortDirection.Ascending)
			{
				compareResult = yRange.Left;
				return compareResult.CompareTo(xRange.Left);
			}
			compareResult = xRange.Left;
			return compareResult.CompareTo(yRange.Left);
		}
	}

	public partial class ReportsWindowViewModel : ObservableObject, IPlayerDialogObserver
	{
		private TournamentInfoRepository tournamentInfoRepository;

		private PlayersRepository playersRepository;

		private PlayerDialogViewModel playerDialog;

		private bool isRefreshRequired;

		private ObservableCollection<ReportViewModel> cashReports;

		private ReportViewModel selectedCashReport;

		private ReportViewModel selectedTournamentReport;

		private ObservableCollection<ReportViewModel> tournamentReports;

		private bool isCashReportsSelected;

		private ReportViewModel selectedReport;

		private bool isLoading;

		private PlayerReportData playerReportData;

		private ICommand refreshCommand;

		public PlayerDialogViewModel PlayerDialog
		{
			get
			{
				return playerDialog;
			}
			set
			{
				playerDialog = value;
			}
		}

		private IEnumerable<ReportViewModel> CashAndTournamentReports()
		{
			return CashReports.Union(TournamentReports);
		}

		public bool IsRefreshRequired
		{
			get
			{
				return isRefreshRequired;
			}
			set
			{
				isRefreshRequired = value;
				RaisePropertyChanged("IsRefreshRequired");
			}
		}

		public ObservableCollection<ReportViewModel> CashReports
		{
			get
			{
				return cashReports;
			}
			set
			{
				cashReports = value;
				RaisePropertyChanged("CashReports");
			}
		}

		public ReportViewModel SelectedCashReport
		{
			get
			{
				return selectedCashReport;
			}
			set
			{
				selectedCashReport = value;
				// The choice is always stored, but it is only shown while the cash tab is active.
				// The tournament setter below mirrors this for its own tab.
				if (SelectedReport != value && IsCashReportsSelected)
				{
					SelectedReport = value;
				}
				RaisePropertyChanged("SelectedCashReport");
			}
		}

		public ReportViewModel SelectedTournamentReport
		{
			get
			{
				return selectedTournamentReport;
			}
			set
			{
				selectedTournamentReport = value;
				if (SelectedReport != value && !IsCashReportsSelected)
				{
					SelectedReport = value;
				}
				RaisePropertyChanged("SelectedTournamentReport");
			}
		}

		public ObservableCollection<ReportViewModel> TournamentReports
		{
			get
			{
				return tournamentReports;
			}
			set
			{
				tournamentReports = value;
				RaisePropertyChanged("TournamentReports");
			}
		}

		public bool IsCashReportsSelected
		{
			get
			{
				return isCashReportsSelected;
			}
			set
			{
				if (isCashReportsSelected != value)
				{
					isCashReportsSelected = value;
					RaisePropertyChanged("IsCashReportsSelected");
					// Switching tabs restores that tab's remembered report, and through
					// SelectedReport this triggers ReportChanged. The config is written only when
					// the stored value differs.
					SelectedReport = (value ? SelectedCashReport : SelectedTournamentReport);
					if (ConfigReports.I.IsCashReportsSelected != value)
					{
						ConfigReports.I.IsCashReportsSelected = value;
						ConfigReports.I.Save();
					}
				}
			}
		}

		public ReportViewModel SelectedReport
		{
			get
			{
				return selectedReport;
			}
			set
			{
				// ReportChanged runs only on a real change, but the change notification is raised
				// either way.
				if (selectedReport != value)
				{
					ReportChanged(selectedReport, value);
				}
				selectedReport = value;
				RaisePropertyChanged("SelectedReport");
			}
		}

		public NavigationMenuViewModel NavigationMenu
		{
			get
			{
				// Each read builds a new menu instance.
				return new NavigationMenuViewModel(Properties.Common.Reports);
			}
		}

		public bool IsLoading
		{
			get
			{
				return isLoading;
			}
			set
			{
				isLoading = value;
				RaisePropertyChanged("IsLoading");
			}
		}

		public PlayerReportData PlayerReportData
		{
			get
			{
				return playerReportData;
			}
			set
			{
				playerReportData = value;
			}
		}

		public ICommand RefreshCommand
		{
			get
			{
				return refreshCommand;
			}
			set
			{
				refreshCommand = value;
			}
		}

		private void Refresh()
		{
			// The flag is cleared before reloading, so hands that arrive during the reload can set
			// it again.
			IsRefreshRequired = false;
			if (PlayerDialog.SelectedPlayersProvider != null)
			{
				OnSelectedPlayersChanged(PlayerDialog.SelectedPlayersProvider.GetPlayers());
			}
		}

		private void ReportChanged(ReportViewModel oldReport, ReportViewModel newReport)
		{
			// Only reports not yet updated are cancelled or started; a report already marked
			// updated is left alone.
			if (oldReport != null && !oldReport.IsUpdated)
			{
				oldReport.CancelUpdating();
			}
			if (newReport != null && !newReport.IsUpdated)
			{
				newReport.Update();
			}
		}

		public async void OnSelectedPlayersChanged(IEnumerable<NicknameRoom> players)
		{
			IsLoading = true;
			// Statistics are fetched only after tournament info has finished loading.
			if (tournamentInfoRepository.IsLoading)
			{
				await tournamentInfoRepository.WaitUntilLoadedAsync();
			}
			PlayerStatisticsData playerStatisticsData = await AliasHelper.GetPlayersPsdAsync(players.ToList());
			// If the players have tournament data but no cash data, the view switches to the
			// tournament tab.
			if (playerStatisticsData != null && !playerStatisticsData.HasCashDatas() && playerStatisticsData.HasTourneyDatas())
			{
				IsCashReportsSelected = false;
			}
			// Every report is marked stale and given the new data, which may be null. Reports
			// other than the selected one reload later, when ReportChanged selects them.
			foreach (ReportViewModel current in CashAndTournamentReports())
			{
				current.IsUpdated = false;
				current.Psd = playerStatisticsData;
			}
			IsLoading = false;
			SelectedReport?.Update();
		}

		public void OnPlayerAliasSelected(PlayerAlias alias)
		{
			// An alias and a single player are stored as alternatives: choosing one clears the
			// other (player set to null, alias id set to 0).
			ConfigReports.I.LastSelectedPlayer = null;
			ConfigReports.I.LastSelectedAliasId = alias.Id;
			ConfigReports.I.Save();
			OnSelectedPlayersChanged(alias.GetPlayers());
		}

		public void OnPlayerSelected(NicknameRoom player)
		{
			ConfigReports.I.LastSelectedPlayer = player;
			ConfigReports.I.LastSelectedAliasId = 0;
			ConfigReports.I.Save();
			OnSelectedPlayersChanged(player.GetPlayers());
		}

		private void OnHandAdded(Hand hand)
		{
			// A hand counts only if one of the dialog's players matches both its room and a
			// nickname found in it.
			if (PlayerDialog.GetPlayers().Any((NicknameRoom x) => x.Room == hand.Room && hand.FindPlayer(x.Nickname) != null))
			{
				IsRefreshRequired = true;
			}
		}

		private void RefreshButton_Click(object sender)
		{
			DispatcherHelper.InvokeIfNotSTA(Refresh, DispatcherPriority.Normal);
		}

		private bool CanRefresh()
		{
			// Refreshing is possible only between a matching hand arriving and the next Refresh.
			return IsRefreshRequired;
		}
	}
}
