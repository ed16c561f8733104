/*
 * Applies one parsed hand to each involved player's cached statistics. HandleHand checks the
 * license and skips Omaha hands, and play-money hands when configured. For the rest it builds
 * per-player filter check data from the prepared filters for the game type. It then updates each
 * player's statistics object under a lock on that object, and for the configured hero it also
 * records opportunity hits into every other seated player's hero-facing stats. Afterwards it
 * tracks the highest database id, stores a changed heroname and passes tournament hands to the
 * tournament repository. Any failure is wrapped in HandHandlingException, logged and rethrown.
 */
using System;
using System.Linq;
using ClientServerCommon;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
	public partial class BuildStatsHelper
	{
		/// <summary>
		/// Decrypted license answers are cached for the process once they are non-null; a null
		/// result is fetched and decrypted again on the next call.
		/// </summary>
		private static TrialInfo trialInfoAnswer;
		private static SubscriptionInfo licenseInfoAnswer;

		public readonly PsdCache PsdCache;
		private BuildStatsDataHelper buildStatsDataHelper;
		private PreparedFiltersRepository preparedFiltersRepository;
		private PlayersBaseStatsRepository playersBaseStatsRepository;
		private TournamentInfoRepository tournamentInfoRepository;
		private ProcessedSummariesProvider processedSummariesProvider;

		/// <summary>
		/// Highest IdInDatabase passed to HandleHand, including hands skipped for license, game or
		/// currency; SaveProgress only runs when it is positive.
		/// </summary>
		public int MaxImportedHandId;
		public int HandsBuiltCount;
		private static object balanceHandsLock = new object();

		/// <exception cref="HandHandlingException"></exception>
		public void HandleHand(Hand hand, bool updateCachedDatas = false, bool markPsdAsChangedByAutoImport = false)
		{
			try
			{
				// Evaluated once because the same result also gates the tournament import near the
				// end.
				var isValidLicense = IsHandValidByLicense(hand);

				if (isValidLicense && !hand.IsOmaha)
				{
					// Play-money hands are dropped only when the exclusion setting is on; every
					// other currency always passes.
					if (hand.Currency != Currencies.PlayMoney ||
					    !ConfigStatsBuilding.I.ExcludePlayMoneyHandsFromStats)
					{
						var filtersGraphToImport = preparedFiltersRepository.GetFiltersGraphToImport(hand.GameType);
						var filtersGroupsToImport = preparedFiltersRepository.GetFilterGroupsToImport(hand.GameType);
						var buildStatsHandData =
							buildStatsDataHelper.GetBuildStatsHandData(hand, filtersGroupsToImport, filtersGraphToImport);

						// A null result skips all statistics updates, but the hand still advances
						// MaxImportedHandId and can still update the heroname.
						if (buildStatsHandData != null)
						{
							foreach (var playerData in buildStatsHandData.PlayerDatas)
							{
								PlayerStatisticsData psd = PsdCache.GetItem(playerData.Player);

								// Every change to the shared cached object happens inside this
								// lock, so two HandleHand calls touching the same player cannot
								// interleave their updates.
								lock (psd)
								{
									UpdateFiltersData(psd, playerData, hand, updateCachedDatas);

									if (markPsdAsChangedByAutoImport)
										psd.IsChangedByAutoImport = true;

									// Looked up by nickname; the report, cash and tournament
									// updates below all read this seat's figures.
									PlayerInHand player = hand.FindPlayer(playerData.Player.Nickname);

									UpdateReportHandData(psd, player, hand, playersBaseStatsRepository);
									UpdateCashWinData(psd, player, hand);
									UpdateTournamentWinnings(psd, player, hand);

									// The change event is published only when cached data is being
									// refreshed and the player hit at least one filter.
									if (updateCachedDatas && playerData.FilterDatas.Count > 0)
									{
										Workflow.EventAggregator
											.GetEvent<PsdChanged>()
											.Publish(new PsdChangedEventArgs
											{
												GameTypeOption = hand.GameTypeOption,
												Psd = psd,
												Player = psd.Player,
												ChangedFiltersIds = playerData.FilterDatas.Keys.ToList(),
												GameType = hand.GameType,
												Hand = hand,
												PlayerCheckData = playerData
											});
									}
								}

								// If no hero is configured, the null-conditional gives null and
								// this branch is skipped for every named player.
								if (playerData.Player.Nickname == hand.HeroPlayerByConfig?.Nickname)
								{
									foreach (var nickname in hand.Players.Select(p => p.Nickname).NotEqual(hand.HeroPlayerByConfig.Nickname))
									{
										var villainPsd = PsdCache.GetItem(nickname.ToNicknameRoom(hand.Room));
										lock (villainPsd)
										{
											// Only hits where the hero had the opportunity are
											// copied into the villain's hero-facing stats.
											foreach (var filterCheckData in playerData.FilterDatas.Where(i => i.Value.HitCaseOpp.Opp))
											{
												villainPsd.UpdateFilterStat(
													villainPsd.GetHerosFilterStatDataOrCreate(filterCheckData.Key, hand.GameTypeOption.Id),
													filterCheckData.Value.Do(x => x.IsVsHero = x.HitedAction != null && (x.HitedAction.PreviousNonFoldAction?.Nickname == nickname
						                                                                                                     || x.HitedAction.VillainsLeftInHand.Contains(nickname))),
													false);
												if (updateCachedDatas)
													villainPsd.UpdateCachedHerosFilterStatData(filterCheckData.Key, hand.GameTypeOption.Id, filterCheckData.Value);
											}

											// The villain's hero record counts the hand and the
											// hero's result in big blinds; e.g. hero wins 2.50 at
											// BB 0.50, adding 5.
											villainPsd.GetHerosGameTypeDateOrCreate(hand.GameTypeOption.Id)
												.IncrementHandsCount(1)
												.IncrementAmountWon(playerData.AmountWon / hand.BBAmount);
										}
									}
								}
							}
						}
					}
				}

				MaxImportedHandId = Math.Max(MaxImportedHandId, hand.IdInDatabase);

				// A heroname found in the hand overrides the configured one for that room and is
				// saved straight away.
				if (hand.Heroname != null && ConfigHeronames.I.GetHeroname(hand.Room) != hand.Heroname)
				{
					ConfigHeronames.I.SetHeroname(hand.Room, hand.Heroname);
					ConfigHeronames.I.Save();
				}

				if (hand.IsTourney && isValidLicense)
				{
					tournamentInfoRepository.ImportHand(hand);
				}
			}
			catch (Exception ex)
			{
				var armorException = new HandHandlingException(hand, ex);
				LogSessions.Import.LogExceptionUnique("in BuildStratsHelper.Handlehand", armorException);

				throw armorException;
			}
		}

		public void SaveProgress()
		{
			// Adds the hands built since the last save to the stored counter, then resets so the
			// next save does not count them twice.
			if (MaxImportedHandId > 0)
			{
				DatabaseService.IncrementValue(DatabaseService.BuiltHandsCountKey, HandsBuiltCount);

				HandsBuiltCount = 0;
			}
		}

		private static bool IsHandValidByLicense(Hand hand)
		{
			var encryptor = Workflow.Get<IEncryptedMessageSender>().Decryptor;

			// PokerMaster hands use their own provider, and its answers are decrypted on every
			// call without caching.
			if (hand.Room == Rooms.PokerMaster)
			{
				return PokerMasterLicenseProvider.HitsLicense(hand,
					PokerMasterLicenseProvider.PokerMasterLicenseAnswer?.PokerMasterSubscriptionInfo(encryptor),
					PokerMasterLicenseProvider.PokerMasterLicenseAnswer?.TrialInfo(encryptor));
			}
			
			return LicenseProvider.Hits(hand,
				trialInfoAnswer ?? (trialInfoAnswer = LicenseProvider.TrialInfoAnswer?.TrialInfo(encryptor)),
				licenseInfoAnswer ?? (licenseInfoAnswer = LicenseProvider.LicenseInfoAnswer?.SubscriptionInfo(encryptor)));
		}

		/// <summary>
		/// Merges each filter hit into the stat found or created by short id and game type option.
		/// It then adds one hand and the net result in big blinds to the game-type record and to
		/// TotalHandsCount.
		/// </summary>
		public static void UpdateFiltersData(PlayerStatisticsData psd, PlayerCheckData playerData, Hand hand,
			bool updateCachedDatas)
		{
			foreach (var data in playerData.FilterDatas)
			{
				var filterStatData = psd.GetFilterStatDataOrCreateByShortId(data.Value.FilterShortId, hand.GameTypeOption.Id);
				psd.UpdateFilterStat(filterStatData, data.Value, false);

				if (updateCachedDatas)
					psd.UpdateCachedFilterStatData(data.Value.FilterShortId, hand.GameTypeOption.Id, data.Value);
			}

			// E.g. AmountWon -3 with BBAmount 0.5 adds -6 big blinds.
			psd.GetGameTypeDateOrCreate(hand.GameTypeOption.Id).IncrementHandsCount(1).IncrementAmountWon(playerData.AmountWon / hand.BBAmount);
			psd.TotalHandsCount++;
		}

		public static void UpdateReportHandData(PlayerStatisticsData psd, PlayerInHand player, Hand hand, PlayersBaseStatsRepository baseStatsRepository)
		{
			psd.Add(ReportHandData.FromHand(hand, player, hand.IdInDatabase, baseStatsRepository));
		}

		/// <summary>
		/// Cash hands only. Money values are converted to the main currency, and all-in EV is the
		/// actual win plus AllInEvDiff; e.g. won -10, diff 4, BB 2 gives AllinEv -6 and AllinEvInBB
		/// -3.
		/// </summary>
		public static void UpdateCashWinData(PlayerStatisticsData psd, PlayerInHand player, Hand hand)
		{
			if (!hand.IsTourney)
			{
				psd.IncrementCashWinData(new PlayerStatisticsWinData()
				{
					NetWon = player.AmountWonInHand.ConvertCurrencies(hand.Currency, ConfigCurrencies.I.MainCurrency),
					AllinEv = (player.AmountWonInHand + player.AllInEvDiff).ConvertCurrencies(hand.Currency,
						ConfigCurrencies.I.MainCurrency),
					NetWonInBB = player.AmountWonInHand / hand.BBAmount,
					AllinEvInBB = (player.AmountWonInHand + player.AllInEvDiff) / hand.BBAmount,

					NetWonFromHero = player.AmountWonFromHero.ConvertCurrencies(hand.Currency,
						ConfigCurrencies.I.MainCurrency),
					HandsCount = 1
				});
			}
		}

		public void UpdateTournamentWinnings(PlayerStatisticsData psd, PlayerInHand player, Hand hand)
		{
			if (hand.IsTourney)
			{
				psd.WinnningsSummary.TournamentsWinData.HandsCount++;

				// When the tournament summary is not yet built, rebuys, bounty and finish are
				// taken from the hand. Otherwise only the bounty is, so the built summary's other
				// figures are not added again.
				if (!processedSummariesProvider.IsSummaryBuilt(hand.TournamentInfo.TournamentId))
				{
					if (player.TournamentInfo.DidRebuy)
					{
						psd.TournamentSummaries.IncrementRebuys(hand.TournamentInfo.TournamentId, player.TournamentInfo.RebuysCount);
						psd.WinnningsSummary.TournamentsWinData.OnDidRebuy(player.TournamentInfo.RebuyAmount,
							player.TournamentInfo.RebuysCount);
					}

					if (player.TournamentInfo.Bounty > 0)
					{
						psd.WinnningsSummary.TournamentsWinData.AddBounty(player.TournamentInfo.Bounty, hand.TournamentInfo.BuyInWithRake);
						psd.TournamentSummaries.UpdateSummary(hand.TournamentInfo.TournamentId, 0, 0, player.TournamentInfo.Bounty);
					}

					if (player.TournamentInfo.LeftTournament)
					{
						psd.WinnningsSummary.TournamentsWinData.OnFinishedTournament(player.TournamentInfo.Prize,
							hand.TournamentInfo.Currency == Currencies.Points ? 0 : hand.TournamentInfo.BuyInWithRake);
						psd.TournamentSummaries.UpdateSummary(hand.TournamentInfo.TournamentId, player.TournamentInfo.Prize, player.TournamentInfo.Place, 0);
					}
				}
				else
				{
					if (player.TournamentInfo.Bounty > 0)
					{
						psd.WinnningsSummary.TournamentsWinData.AddBounty(player.TournamentInfo.Bounty, hand.TournamentInfo.BuyInWithRake);
						psd.TournamentSummaries.UpdateSummary(hand.TournamentInfo.TournamentId, 0, 0, player.TournamentInfo.Bounty);
					}
				}

				// Runs in both branches, so hand counts and dates stay current even for
				// tournaments with built summaries.
				psd.TournamentSummaries.UpdateHandsCountAndDates(hand);
			}
		}
	}
}
