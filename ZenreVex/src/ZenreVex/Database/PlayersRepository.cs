/*
 * Keeps in-memory per-player winnings aggregates, keyed by nickname plus room, loaded from the
 * player_pdi table and then updated as hands and tournament summaries arrive. Reload rebuilds
 * everything under one lock, and the two AddHand overloads merge new data into existing entries.
 * The Players list and the dictionary hold the same objects and are kept in step. Money seen in
 * tournament hands is cached per tournament, so that a later summary for that tournament can pass
 * it to RollbackTournament. Every shared collection and counter is touched under _lockObject,
 * except IsLoaded and GetMostActivePlayer(IEnumerable), which locks once per GetPlayer call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Poker;
using ZenreVex.Telemetry;

namespace ZenreVex.Database
{
	public partial class PlayersRepository
	{
		/// <summary>
		/// Same objects as the dictionary values. Reload replaces it, and GetMostActivePlayers
		/// reorders it in place.
		/// </summary>
		private List<PlayerHandsData> Players;
		/// <summary>
		/// One aggregate per player. Rows or hands for a known player are merged into it through
		/// PlayerHandsData.Add.
		/// </summary>
		private readonly Dictionary<NicknameRoom, PlayerHandsData> _playerHandsDataDict = new Dictionary<NicknameRoom, PlayerHandsData>();
		/// <summary>
		/// Tournament ids whose summary has been applied. After that, hands from the same
		/// tournament add only a hand count and bounty.
		/// </summary>
		private readonly HashSet<long> _addedSummariesIds = new HashSet<long>();

		/// <summary>
		/// Tournament id, then nickname, giving that player's tournament money taken from hands.
		/// The summary overload reads it back.
		/// </summary>
		private readonly
			Dictionary<long, Dictionary<string, PlayerSummaryData>> _playersDataInSummaryByTournament =
				new Dictionary<long, Dictionary<string, PlayerSummaryData>>();

		private readonly ProcessedSummariesProvider _processedSummariesProvider;

		private readonly object _lockObject = new object();

		public event Action<PlayerHandsData> PlayerUpdated;

		public bool IsLoaded;

		public int TourneyHandsCount;
		public int CashHandsCount;

		/// <summary>
		/// A tie counts as cash, so 0 and 0 gives true.
		/// </summary>
		public bool CashHandsMoreThanTournaments => CashHandsCount >= TourneyHandsCount;
		public int PlayersCount => _playerHandsDataDict.Values.Count;

		public void Load()
		{
			Reload();

			IsLoaded = true;

			// Positions beyond the players found are reported as 0. For example, with two players
			// the third metric is 0, and with none nothing is sent.
			var mostActivePlayers = GetMostActivePlayers(3).ToList();

			if (mostActivePlayers.Count != 0)
			{
				Telemetric.Main?.TrackMetric(TeleMetrics.FirstActivePlayerHandsCount,
					mostActivePlayers[0].HandsCount);
				Telemetric.Main?.TrackMetric(TeleMetrics.SecondActivePlayerHandsCount,
					mostActivePlayers.Count > 1 ? mostActivePlayers[1].HandsCount : 0);
				Telemetric.Main?.TrackMetric(TeleMetrics.ThirdActivePlayerHandsCount,
					mostActivePlayers.Count > 2 ? mostActivePlayers[2].HandsCount : 0);
			}
		}

		void OnReloadRequested(object obj)
		{
			Reload();
		}

		public int Reload()
		{
			lock (_lockObject)
			{
				Players.Clear();
				_playerHandsDataDict.Clear();
				_addedSummariesIds.Clear();
				_playersDataInSummaryByTournament.Clear();
				TourneyHandsCount = 0;
				CashHandsCount = 0;

				// One player may appear in several rows. The loop below merges those rows into the
				// first item stored.
				var items = QueryExtensions.ExecuteQuery<PlayerHandsData>(
					"select room_id, nickname, winnings_summary from player_pdi",
					reader => new PlayerHandsData
					{
						Player = reader[1].ToString().ToNicknameRoom((Rooms) reader[0].ToInt()),
						WinningsSummary = ProtoHelper.Deserialize<PlayerWinningsSummary>((byte[]) reader[2])
					},
					null, null, Level.Debug);

				foreach (var item in items)
				{
					PlayerHandsData playerHandsData = null;

					if (_playerHandsDataDict.TryGetValue(item.Player, out playerHandsData))
					{
						playerHandsData.Add(item);
					}
					else
					{
						_playerHandsDataDict.Add(item.Player, item);
					}

					// Totals include every row, merged duplicates as well.
					TourneyHandsCount += item.WinningsSummary.TournamentsWinData.HandsCount;
					CashHandsCount += item.WinningsSummary.CashWinData.HandsCount;
				}

				Players = _playerHandsDataDict.Values.ToList();

				// Published while the lock is still held, after Players has been rebuilt.
				Workflow.EventAggregator.GetEvent<PlayersrRepositoryReloaded>().Publish(this);

				return Players.Count;
			}
		}

		public IEnumerable<PlayerHandsData> GetMostActivePlayers(int count)
		{
			lock (_lockObject)
			{
				// The sort is descending by hand count. Take is deferred, so the items are read
				// when the caller enumerates the result.
				Players.SortBy(x => -x.HandsCount);

				return Players.Take(count);
			}
		}

		public PlayerHandsData GetPlayer(NicknameRoom player)
		{
			lock (_lockObject)
			{
				return _playerHandsDataDict.GetValue(player);
			}
		}

		public PlayerHandsData GetMostActivePlayer()
		{
			lock (_lockObject)
			{
				return Players.WithMaxValue(x => x.HandsCount);
			}
		}

		/// <summary>
		/// Players unknown to the repository count as 0 hands.
		/// </summary>
		public NicknameRoom GetMostActivePlayer(IEnumerable<NicknameRoom> players)
		{
			return players.WithMaxValue(a => GetPlayer(a)?.HandsCount ?? 0);
		}

		/// <summary>
		/// As an iterator, it takes the lock on the first MoveNext and holds it until enumeration
		/// ends or is disposed.
		/// </summary>
		public IEnumerable<PlayerHandsData> GetAllPlayers()
		{
			lock (_lockObject)
			{
				foreach (var item in Players)
				{
					yield return item;
				}
			}
		}

		public int GetPlayersCount()
		{
			lock (_lockObject)
			{
				return Players.Count;
			}
		}

		/// <summary>
		/// There are three cases per player. A new player gets a fresh aggregate. A tournament
		/// whose summary is already applied or built adds only the hand and bounty. Anything else
		/// merges the full hand-derived summary.
		/// </summary>
		private void AddHand(Hand hand)
		{
			lock (_lockObject)
			{
				foreach (var playerInHand in hand.Players)
				{
					var player = playerInHand.Nickname.ToNicknameRoom(hand.Room);

					var handsData = _playerHandsDataDict.GetValue(player);
					var winnginsSummary = PlayerWinningsSummary.FromPlayerInHand(playerInHand, hand);

					if (handsData == null)
					{
						handsData = new PlayerHandsData
						{
							Player = player,
							WinningsSummary = winnginsSummary
						};
						Players.Add(handsData);
						_playerHandsDataDict.Add(player, handsData);
					}
					else if (hand.IsTourney &&
					         hand.TournamentInfo != null &&
					         (_addedSummariesIds.Contains(hand.TournamentInfo.TournamentId) ||
					          _processedSummariesProvider.IsSummaryBuilt(hand.TournamentInfo.TournamentId)))
					{
						// The summary already supplies prizes and buy-ins, so adding them again
						// here would count them twice.
						handsData.WinningsSummary.TournamentsWinData.HandsCount += 1;

						if (playerInHand.TournamentInfo.Bounty > 0)
						{
							handsData.WinningsSummary.TournamentsWinData.AddBounty(playerInHand.TournamentInfo.Bounty,
								hand.TournamentInfo.BuyInWithRake);
						}
					}
					else
					{
						handsData.Add(new PlayerHandsData
						{
							Player = player,
							WinningsSummary = winnginsSummary
						});
					}

					PlayerUpdated?.Invoke(handsData);

					// A hand is cached only when it carries non-zero tournament money, so the
					// summary overload may find no entry.
					if (hand.IsTourney && hand.TournamentInfo != null &&
					    (winnginsSummary.TournamentsWinData.Prizes > 0 || winnginsSummary.TournamentsWinData.BuyIns > 0 ||
					     winnginsSummary.TournamentsWinData.Bounties > 0))
					{
						_playersDataInSummaryByTournament
							.GetOrCreate(hand.TournamentInfo.TournamentId)
							.AddOrSet(player.Nickname, new PlayerSummaryData
							{
								Prizes = winnginsSummary.TournamentsWinData.Prizes,
								Bounties = winnginsSummary.TournamentsWinData.Bounties,
								BuyIns = winnginsSummary.TournamentsWinData.BuyIns,
								Currency = winnginsSummary.TournamentsWinData.Currency
							});
					}
				}

				// Counted once per hand, not once per player in it.
				if (hand.IsTourney)
				{
					TourneyHandsCount += 1;
				}
				else
				{
					CashHandsCount += 1;
				}
			}
		}

		private void AddHand(TournamentSummaryParseData summary)
		{
			if (summary == null) throw new ArgumentNullException(nameof(summary));

			lock (_lockObject)
			{
				if (summary.PlayerDatas != null)
				{
					// This is null when no hand of this tournament produced cached money.
					var summaryByPlayerData = _playersDataInSummaryByTournament.GetValue(summary.TournamentId);

					foreach (var item in summary.PlayerDatas)
					{
						var player = item.Nickname.ToNicknameRoom(summary.Room);

						var handsData = _playerHandsDataDict.GetValue(player);
						var summaryHandsData = new PlayerHandsData
						{
							Player = player,
							WinningsSummary = PlayerWinningsSummary.FromTournamentSummary(item, summary)
						};

						if (handsData == null)
						{
							Players.Add(handsData = summaryHandsData);
							_playerHandsDataDict.Add(player, handsData);
						}
						else
						{
							handsData.Add(summaryHandsData);
						}

						// A session cache entry wins: its tournament data replaces the merged data
						// as a clone, so later changes do not share the object.
						var playerSessionData = Workflow.Get<PsdCache>().FindItem(player);

						if (playerSessionData != null)
						{
							handsData.WinningsSummary.TournamentsWinData =
								playerSessionData.WinnningsSummary.TournamentsWinData.Clone();
						}
						else if (summaryByPlayerData != null)
						{
							var playerData = summaryByPlayerData.GetValue(player.Nickname);

							if (playerData != null)
							{
								var currency = playerData.Currency;
								Currencies currencyFromWinningSummary = summaryHandsData.WinningsSummary.TournamentsWinData.Currency;

								// The value passed is the hand prizes minus bounties, converted
								// into the summary's currency. For example, prizes 50 and bounties
								// 20 in one currency pass 30, converted.
								handsData.WinningsSummary.TournamentsWinData.RollbackTournament(
									(playerData.Prizes - playerData.Bounties).ConvertCurrencies(currency,
										currencyFromWinningSummary),
									playerData.BuyIns.ConvertCurrencies(currency, currencyFromWinningSummary), 0);
							}
						}

						PlayerUpdated?.Invoke(handsData);

						// Recorded per player. Repeated adds of the same id leave the set
						// unchanged.
						_addedSummariesIds.Add(summary.TournamentId);
					}
				}
			}
		}

		public bool ContainsPlayer(NicknameRoom player)
		{
			lock (_lockObject)
			{
				return _playerHandsDataDict.ContainsKey(player);
			}
		}

		/// <summary>
		/// Polls every 10 ms and returns only after Load has set IsLoaded, so it blocks
		/// indefinitely if Load never finishes.
		/// </summary>
		public void WaitUntilLoaded()
		{
			while (!IsLoaded)
				Thread.Sleep(10);
		}

		/// <summary>
		/// Empties the collections under the lock, and logs entry and exit around it.
		/// </summary>
		private void OnStatisticsCleared()
		{
			LogSessions.Main.EnterMethod("PlayersRepository.OnStatisticsCleared");
			lock (_lockObject)
			{
				_playerHandsDataDict.Clear();
				_addedSummariesIds.Clear();
				Players?.Clear();
				_playersDataInSummaryByTournament.Clear();
			}
			LogSessions.Main.LeaveMethod("PlayersRepository.OnStatisticsCleared");
		}

		private void OnStatisticsCleared(object obj)
		{
			OnStatisticsCleared();
		}

		/// <summary>
		/// Tournament money for one player in one tournament, as taken from hands. Prizes include
		/// bounties, which is why the rollback subtracts them.
		/// </summary>
		private class PlayerSummaryData
		{
			public Currencies Currency;
			public double Prizes;
			public double Bounties;
			public double BuyIns;
		}
	}
}
