using System;
using System.Threading.Tasks;

using Gurock.SmartInspect;

using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Replayer;

namespace ZenreVex.Hud
{
	/// <summary>
	/// Displays HUD for hands in replayer when hand changes. Listens to the replayer.
	/// </summary>
	public partial class ReplayerHudController : IDisposable
	{
		ReplayerViewModel _replayerViewModel;
		readonly IntPtr tableHwnd;
		readonly TableHudManager tableHudManager;

		public IRegHelper IRegHelper;
		public IProfileForGametypeProvider ProfileForGametypeProvider;
		public IActionHitsStatRanges ActionHitsStatRanges;

		readonly SessionAdvanced session;
		readonly string Name;

		public ReplayerViewModel ReplayerViewModel
		{
			get { return _replayerViewModel; }
			set { _replayerViewModel = value; }
		}

		/// <summary>
		/// The lock object to lock when accessing the hud
		/// </summary>
		public object LockObject;

		/// <summary>
		/// Hud profile for profiler.
		/// </summary>
		public HudProfile HudProfile;

		public bool IsEditorsPreview;

		ReplayerHandViewModel _currentReplayerHandViewModel;

		public void OnHandStarted(Hand hand, string nicknameOnPrefferedSeat)
		{
			// LockObject is a Monitor lock and therefore reentrant: OnReplayerHandChanged calls
			// this while already holding it.
			lock (LockObject)
			{
				LogSessions.Replayer.EnterMethod(String.Format("ReplayerHudController.OnHandStarted, gameNumber = {0}, nicknameOnPrefferedSeat={1}", 
					hand.GameNumber, nicknameOnPrefferedSeat));
				try
				{
					// Everything below works on the hand the helper returns, not on the one passed
					// in.
					hand = HandHelper.GetHandInInitialStateProcessed(hand); //prevent exceptions on incomplete hands
					hand.TableName = Name; //dummy table name for actions processing
					hand.TableHwnd = tableHwnd;
					hand.IsDynamic = true;

					// A null nickname falls back to the hand's Heroname.
					HudData hudData = HudDataHelper.GetHudDataOnHandStart(hand, HandSources.Replayer, hand.FindPlayer(nicknameOnPrefferedSeat ?? hand.Heroname), session, null, HudProfile, ReplayerViewModel);
					
					if (hudData != null)
					{
						//requires when hand profile was change:
						hudData.IsEditorsPreview = IsEditorsPreview;
						hudData.TableHudManager = tableHudManager;

						if (tableHudManager.IsHudCreated)
						{
							// The HUD work runs on a pool task that is not awaited. It may finish
							// after the lock is released, and its exceptions do not reach the
							// catch below.
							Task.Factory.StartNew(() => tableHudManager.UpdateHudForNewHand(hudData));
						}
						else
						{
							Task.Factory.StartNew(() => tableHudManager.CreateHud(hudData));
						}

						session.LogInt("hudData.HudProfile.DisplayFiltersProxies.Count", hudData.HudPopupProxy.DisplayFiltersProxies != null ? hudData.HudPopupProxy.DisplayFiltersProxies.Count : 0);
					}
					else
					{
						session.LogErrorUnqiue("HudData is null");
					}
				}
				catch (Exception ex)
				{
					session.LogExceptionUnique("ReplayerHudController.OnHandStarted", ex);
				}
				LogSessions.Replayer.LeaveMethod("ReplayerHudController.OnHandStarted");
			}
		}
		
		/// <summary>
		/// When a hand state is modified (hand actions were added or changed)
		/// </summary>
		/// <param name="hand"></param>
		/// <param name="lastAction">Last action of the hand. States allowed not to contain all hand actions, so we can't use GetLastAction()</param>
		/// <param name="lastStreet"></param>
		public void OnHandStateChanged(Hand hand, ActionInHand lastAction, Streets lastStreet, string nicknameOnPrefferedSeat = null)
		{
			lock (LockObject)
			{
				//Process hand:
				LogSessions.Replayer.EnterMethod(String.Format("OnHandStateChanged, lastAction={0}, lastStreet = {1}", 
					lastAction, lastStreet));
				try
				{
					if (_currentReplayerHandViewModel == null)
						throw new InvalidOperationException("OnHandStateChanged called but _currentReplayerHandViewModel is null");
					// Reference equality: the hand must be the very object held by the current
					// view model, which OnReplayerHandChanged sets.
					if (!ReferenceEquals(_currentReplayerHandViewModel.Hand, hand))
						throw new InvalidOperationException("OnHandStateChanged called before OnHandStarted called for the given hand");
					
					// States may hold only part of the actions, so the state's own last action is
					// located in the full list. With no last action, the initial state is used.
					hand = lastAction != null ? 
						HandHelper.GetPartialHandProcessed(hand, hand.GetAllActions().IndexOf(lastAction), lastStreet) : 
						HandHelper.GetHandInInitialStateProcessed(hand); //prevent exceptions on incomplete hands

					hand.TableName = Name; //dummy table name for actions processing
					hand.TableHwnd = tableHwnd;
					hand.IsDynamic = true;

					HudData hudData = HudDataHelper.GetHudDataOnActionInHand(hand, HandSources.Replayer, hand.FindPlayer(nicknameOnPrefferedSeat ?? _currentReplayerHandViewModel.Hand.Heroname), session, null, HudProfile, ReplayerViewModel);
					
					if (hudData != null)
					{
						//requires when hand profile was change:
						hudData.TableHudManager = tableHudManager;
						hudData.IsEditorsPreview = IsEditorsPreview;
					}
					tableHudManager.UpdateHudForHand(hudData);
				}
				catch (Exception ex)
				{
					session.LogExceptionUnique("in ReplayerHudController.OnHandStateChanged", ex);
				}
				LogSessions.Replayer.LeaveMethod("OnHandStateChanged");
			}
		}

		/// <summary>
		/// Event handler when the current hand being replayed changed
		/// </summary>
		void OnReplayerHandChanged(ReplayerHandViewModel replayerHandViewModel)
		{
			lock (LockObject)
			{
				LogSessions.Replayer.EnterMethod(String.Format("OnReplayerHandChanged, .CurrentHandState.IsFirstState = {0}, .Hand.GameNumber = {1}", 
					replayerHandViewModel.CurrentHandState.IsFirstState, replayerHandViewModel.Hand.GameNumber));
				try
				{
					if (!replayerHandViewModel.CurrentHandState.IsFirstState)
					{
						// Resets the view model to its first state before the HUD restarts on it.
						replayerHandViewModel.OnReset(); //prevent hands states overlapping when hand being replayed while hand opened in the replayer
					}

					// The HUD restarts before the handler moves. The old view model is
					// unsubscribed first, so its states stop reaching this HUD.
					OnHandStarted(replayerHandViewModel.Hand, replayerHandViewModel.NicknameOnPrefferedSeat);
					if (_currentReplayerHandViewModel != null)
						_currentReplayerHandViewModel.HandStateChanged -= _currentReplayerHandViewModel_HandStateChanged;
					_currentReplayerHandViewModel = replayerHandViewModel;
					_currentReplayerHandViewModel.HandStateChanged += _currentReplayerHandViewModel_HandStateChanged;
				}
				catch (Exception ex)
				{
					LogSessions.Replayer.LogExceptionUnique("in ReplayerHudController.OnReplayingHandChanged", ex);
				}
				LogSessions.Replayer.LeaveMethod("OnReplayerHandChanged");
			}
		}

		void _currentReplayerHandViewModel_HandStateChanged(ReplayerHandViewModel hand, ReplayerHandStateChangedEventArgs args)
		{
			lock (LockObject)
			{
				// The final state is never sent to the HUD.
				if (!args.NewState.IsFinalState)
					OnHandStateChanged(hand.Hand, args.NewState.LastActionInHand, args.NewState.Street);
			}
		}

		/// <summary>
		/// Disposes the hud when not in use anymore
		/// </summary>
		public void Dispose()
		{
			if (tableHudManager != null)
				tableHudManager.Dispose();
		}
	}
}
