/*
 * Runs a filter over stored hands in batches on a background task and puts each matching hand into
 * the bound Cases collection. CheckMore starts a task that passes hands with ids above
 * _lastProcessedHandId to FilterCheckHelper, which calls back OnHandProcessed, OnCaseFound and
 * OnOpportunitiyFound on this object. The HandsCountChunk-th case of a batch cancels the token, so
 * the next command resumes after the highest id seen. The timer tick formats the counters into
 * ProgressDetails, and window closing stops the timer and cancels any running search.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ObteTia;
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;

namespace ZenreVex.FilterEditor
{
	public partial class TestFilterViewModel : ObservableObject, IFilterCheckObserver, IParentWindowClosingObserver
	{
		/// <summary>
		/// Number of cases per batch; when the case count reaches a multiple of it, the running
		/// search is cancelled.
		/// </summary>
		public static int HandsCountChunk = 50;

		public int HandsProcessedCount;
		public CancellationTokenSource CancellationTokenSource;
		private readonly DispatcherTimer _progressUpdateTimer;
		private Filter _filter;
		public int CasesCount;
		public int OppsCount;
		/// <summary>
		/// Highest hand database id processed so far; the next batch fetches only hands with
		/// greater ids, so hands are not rechecked.
		/// </summary>
		public int _lastProcessedHandId;
		public object _lockObject = new object();
		private ObservableCollection<HandHitedTest> _Cases;
		private ObservableCollection<HandHitedTest> _Opportunities;
		private bool _isSearchingHands;
		private string _progressDetails;
		private bool _allHandsChecked;

		// properties

		public Filter Filter 
		{ 
			get => _filter; 
			set => _filter = value;
		}
		public ObservableCollection<HandHitedTest> Cases
		{
			get => _Cases;
			set
			{
				_Cases = value;
				RaisePropertyChanged("Cases");
			}
		}
		public ObservableCollection<HandHitedTest> Opportunities
		{
			get => _Opportunities;
			set
			{
				_Opportunities = value;
				RaisePropertyChanged("Opportunities");
			}
		}
		public bool IsSearchingHands
		{
			get => _isSearchingHands; 
			set
			{
				_isSearchingHands = value;
				RaisePropertyChanged("IsSearchingHands");
			}
		}
		public string ProgressDetails
		{
			get => _progressDetails;
			set
			{
				_progressDetails = value;
				RaisePropertyChanged("ProgressDetails");
			}
		}
		public bool AllHandsChecked
		{
			get => _allHandsChecked;
			set
			{
				_allHandsChecked = value;
				RaisePropertyChanged("AllHandsChecked");
			}
		}

		// commands

		public ICommand FindMoreHandsCommand => new RelayCommand(CheckMore, CanCheckMore);

		private async void CheckMore()
		{
			IsSearchingHands = true;

			CancellationTokenSource = new CancellationTokenSource();
			try
			{
				// The flag is set only if the task ends without an OperationCanceledException; a
				// cancelled batch skips it and leaves the command enabled.
				await Task.Factory.StartNew(CheckHands, CancellationTokenSource.Token);

				AllHandsChecked = true;
			}
			catch (OperationCanceledException)
			{
			}

			IsSearchingHands = false;
		}

		public void OnHandProcessed(Hand hand)
		{
			lock (_lockObject)
			{
				HandsProcessedCount++;

				if (_lastProcessedHandId < hand.IdInDatabase)
				{
					_lastProcessedHandId = hand.IdInDatabase;
				}
			}
		}

		public void OnCaseFound(Hand hand, string hitedPlayer)
		{
			lock (_lockObject)
			{
				// Cases reported after a cancel are dropped so a batch adds nothing past its chunk
				// boundary.
				if (CancellationTokenSource.IsCancellationRequested)
				{
					return;
				}
				
				CasesCount++;

				DispatcherHelper.Invoke(() =>
				{
					Cases.Add(new HandHitedTest
					{
						Hand = hand,
						HitedPlayer = hitedPlayer
					});
				}, DispatcherPriority.Normal);

				// Example: with a chunk of 50, the 50th and 100th cases each cancel their batch.
				if (CasesCount % HandsCountChunk == 0)
				{
					CancellationTokenSource.Cancel();
				}
			}
		}

		public void OnOpportunitiyFound(Hand hand, string hitedPlayer)
		{
			OppsCount++;
		}

		private void _progressUpdateTimer_Tick(object sender, EventArgs e)
		{
			// Example: 5 cases out of 20 opportunities after 300 processed hands shows "5/20 (25%)
			// 300".
			ProgressDetails = $"{CasesCount}/{OppsCount} ({(CasesCount / (double)OppsCount * 100).Rounded(0)}%) {HandsProcessedCount}";
		}

		public void OnParentWindowClosing()
		{
			_progressUpdateTimer.Stop();
			CancellationTokenSource?.Cancel();
		}

		/// <summary>
		/// Blocks the command while a batch runs and after a batch has finished without being
		/// cancelled.
		/// </summary>
		private bool CanCheckMore()
		{
			return !IsSearchingHands && !AllHandsChecked;
		}
		
		private void CheckHands()
		{
			FilterCheckHelper.CheckHands(new FilterCheckProxyConverter().Convert(Filter), DatabaseService.GetHandsWithIdGreaterThan(_lastProcessedHandId), this, CancellationTokenSource.Token, Workflow.Get<IRegHelper>(), null);
		}
	}
}
