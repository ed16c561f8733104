/*
 * Applies a parsed tournament summary to player statistics, behind a trial or subscription licence
 * check. The summary is first imported into the tournament info repository. Each selected player's
 * stats then get the summary overwritten, any summary returned from that write rolled back out of
 * tournament winnings, and the new prize and cost recorded.
 */
using System;
using ZenreVex.Config;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Database;
using ClientServerCommon;
using Common;
using ZenreVex.ParseAndProcess.Entities;
using Gurock.SmartInspect;

namespace ZenreVex.Import.Helpers
{
    public partial class TournamentSummaryBuildHelper
    {
        private readonly IPsdForTournamentSummaryProvider _provider;
        private readonly TournamentInfoRepository _infoRepository;
        /// <summary>
        /// Static, so licence data is fetched once per process and shared by all instances; a null
        /// result is fetched again on the next call.
        /// </summary>
        private static TrialInfo _trial;
        private static SubscriptionInfo _subscriptionInfo;

        /// <summary>
        /// Exceptions, including the one for an empty nickname, are logged as warnings and not
        /// rethrown; stats already changed for earlier players stay changed.
        /// </summary>
        public void BuildTournamentSummaryOrCatch(TournamentSummaryParseData summaryData, bool markPsdAsChangedByAutoImport = false)
        {
            try
            {
                this.BuildTournamentSummary(summaryData, markPsdAsChangedByAutoImport);
            }
            catch (Exception e)
            {
                LogSessions.Main.LogExceptionUnique("in BuildTournamentSummary", e, level: Level.Warning);
            }
        }

        public void BuildTournamentSummary(TournamentSummaryParseData summaryData, bool markPsdAsChangedByAutoImport = false)
        {
            if (!this.CanBuildSummary(summaryData))
                return;

            var heroname = ConfigHeronames.I.GetHeroname(summaryData.Room);
            _infoRepository.ImportTournamentSummary(summaryData, out var tInfo);

            foreach (var playerData in summaryData.PlayerDatas)
            {
                if (string.IsNullOrWhiteSpace(playerData.Nickname))
                    throw new InvalidOperationException("Nickname can't be null");

                // A player is skipped only when all of these hold: not flagged as hero, more than
                // two players, a nickname other than the configured hero name, the hero name is
                // set or IsImportedFromPT4 is false, and the event is not a satellite. So heads-up
                // summaries update both players.
                if (!playerData.IsHero && summaryData.PlayerDatas.Count > 2 && playerData.Nickname != heroname &&
                    (heroname != null || !summaryData.IsImportedFromPT4) && !summaryData.IsSatellite)
                {
                    continue;
                }

                var playerStatsData = _provider.GetPsd(playerData.Nickname, summaryData.Room, summaryData.TournamentId);

                playerStatsData.TournamentSummaries.OverwriteSummary(summaryData.TournamentId, playerData, summaryData.StartDate, out var summary);
                // The rollback needs both a summary from OverwriteSummary and a tournament info
                // with a buy-in. Its prize less bounties and its total investment are converted
                // from tInfo's currency to the stats currency. The cost recorded next is the
                // converted buy-in with rake times EntriesCount, so 11 with 3 entries gives 33.
                if (summary != null && tInfo != null && tInfo.BuyIn != null)
                {
                    var tInfoCurrency = tInfo.Currency;
                    var psdCurrency = playerStatsData.WinnningsSummary.TournamentsWinData.Currency;

                    playerStatsData.WinnningsSummary.TournamentsWinData.RollbackTournament
                        (
                            (summary.Prize - summary.Bounties).ConvertCurrencies(tInfoCurrency, psdCurrency),
                            (summary.TotalMoneyInvested(tInfo) ?? 0).ConvertCurrencies(tInfoCurrency, psdCurrency),
                            0
                        );
                }
                // if there is no info about summary we can't rollback
                playerStatsData.WinnningsSummary.TournamentsWinData.OnFinishedTournament(
                    playerData.Prize, summaryData.BuyInWithRake.ConvertCurrencies(summaryData.Currency,
                        playerStatsData.WinnningsSummary.TournamentsWinData.Currency)*playerData.EntriesCount);

                //пометим всех, чтобы показать кнопку обработать всё
                if (markPsdAsChangedByAutoImport)
                    playerStatsData.IsChangedByAutoImport = true;

                // For satellites the loop ends at the hero's row, so players listed after the hero
                // are not updated.
                if (summaryData.IsSatellite && playerData.Nickname == heroname)
                    return;
            }
        }

        private bool CanBuildSummary(TournamentSummaryParseData summaryData)
        {
            var decryptor = Workflow.Get<IEncryptedMessageSender>().Decryptor;

            if (_trial == null)
                _trial = LicenseProvider.TrialInfoAnswer?.TrialInfo(decryptor);

            // An active, unexpired trial allows any buy-in. Otherwise a subscription is required,
            // and its MaxBuyinInCents caps the summary's BuyIn, with an equal value allowed.
            if (_trial?.IsActive == true && _trial.DateEnds > DateTime.Now)
                return true;

            if (_subscriptionInfo == null)
                _subscriptionInfo = LicenseProvider.LicenseInfoAnswer?.SubscriptionInfo(decryptor);

            if (_subscriptionInfo == null)
                return false;

            return summaryData.BuyIn <= _subscriptionInfo.MaxBuyinInCents;
        }
    }
}
