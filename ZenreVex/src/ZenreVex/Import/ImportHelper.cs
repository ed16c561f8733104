using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Common;
using Common.Infrastracture;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;
using ZenreVex.Import.Entities;

namespace ZenreVex.Import
{
    /// <summary>
    /// Содержит в себе методы для смарт HH, полного HH, облегченного HH
    /// </summary>
    public class ImportHelper
    {
        /// <summary>
        /// Билдит психо по рукам в базе
        /// Предназначен для билдинга психо из-под основного потока
        /// </summary>
        public static void BuildStats(IEnumerable<HandHistoryFromDb> hhs, CancellationToken cancellationToken, BuildStatsWorkerObserver observer)
        {
            LogSessions.Import.EnterMethod("ImportHelper.BuildStats");

            var sw = Stopwatch.StartNew();

            Workflow.Get<PlayersBaseStatsRepository>().WaitLoadingPlayers();

            Workflow.Get<PreparedFiltersRepository>().Clear();//Что бы кэш фильтров сбросить и заново потом пересчитыать
            
            // trackAllValues is true because the finally block reads Values to flush every
            // thread's cache and sum its counts; without it, Values throws.
            var buildStatsHelper = new ThreadLocal<BuildStatsHelper>(() => new BuildStatsHelper(new PsdPartialCache()), true);
            // One splitter per worker thread, so parallel hands never share an instance.
            var stringSplitter = new ThreadLocal<StringSplitter>(() => new StringSplitter(250));

            var savePlayersManager = new SavePlayersManager(buildStatsHelper);

            bool isCanceled = false;
            
            try
            {
                observer.OnStarted();

                // Stays false while the build runs; the finally block sets it back to true even on
                // cancel or error.
                DatabaseService.IsPlayersPdiConsistent = false;

                // Errors while enumerating the source are reported as a hand error with null
                // instead of ending the run. Cancellation makes ForAll throw
                // OperationCanceledException, caught below. Any other exception still runs the
                // finally block and then propagates.
                hhs
                    .CatchExceptions(ex => observer.OnErrorInHand(null))
                    .AsParallel()
                    .WithCancellation(cancellationToken)
                    .ForAll(x =>
                    {
                        try 
                        {
                            var hand = Hand.FromHandHistory(x.Hh, stringSplitter.Value.Split(x.Hh, '\n'), null, x.Room);

                            // Hands that fail to parse are skipped without being counted or
                            // reported.
                            if (hand != null)
                            {
                                hand.IdInDatabase = x.HhDatabaseId;

                                // In critical memory mode, this worker waits for the player save
                                // to finish before building the hand.
                                if (savePlayersManager.CriticalMemoryMode) //Если мало памяти, то блочим
                                {
                                    savePlayersManager.WaitUntillSavePlayersFininshed();
                                }

                                BuildHand(hand, buildStatsHelper.Value, observer);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failing hand is logged and reported, and the loop goes on with the
                            // rest.
                            LogSessions.Import.LogExceptionUnique("in ImportHelper.BuildStats.BuildHand", ex);
                            
                            observer.OnErrorInHand(null);
                        }
                    });
            }
            catch (OperationCanceledException)
            {
                isCanceled = true;
            }
            finally
            {
                savePlayersManager.Dispose();

                observer.OnPreviewSavePlayersCache();
                // Flushes the cache of every worker thread, not just the current one.
                buildStatsHelper.Values.ForEach(x => x.PsdCache.FlushAllItems());

                GCHelper.CollectAndLog();

                Workflow.Get<TournamentInfoRepository>().Save();

                //Сохраняем данные по импорту
                var buildStatsHelpers = buildStatsHelper.Values;

                // Empty when no worker thread built any hand, for example on empty input or an
                // immediate cancel; then nothing is recorded.
                if (buildStatsHelpers.Any())
                {
                    var lastId = buildStatsHelpers.Max(x => x.MaxImportedHandId);

                    //Сохраняем только если импортили все чего не делали в базе
                    if (lastId > 0)
                    {
                        DatabaseService.SetValue(DatabaseService.HhIdOfLastBuiltHandKey, lastId);
                    }

                    // Adds to the stored total instead of replacing it; threads that built 120 and
                    // 80 hands add 200.
                    DatabaseService.IncrementValue(DatabaseService.BuiltHandsCountKey, buildStatsHelpers.Sum(x => x.HandsBuiltCount));
                }

                DatabaseService.IsPlayersPdiConsistent = true;

                observer.OnPlayersCacheSaved();

                // The observer gets exactly one of OnStopped or OnCompleted, always after
                // OnPlayersCacheSaved.
                if (isCanceled)
                {
                    observer.OnStopped();
                }
                else
                {
                    observer.OnCompleted();
                }

                sw.Stop();
                LogSessions.Main.LeaveMethod($"ImportHelper.BuildStats, {sw.Elapsed}");
            }
        }

        /// <summary>
        /// Сборка статистики по одной руке
        /// </summary>
        private static void BuildHand(Hand hand, BuildStatsHelper buildStatsHelper, BuildStatsWorkerObserver observer)
        {
            // BuildStats skips null hands before calling here.
            if (hand == null) throw new ArgumentNullException(nameof(hand));

            try
            {
                // Counted before handling, so hands that fail or have no game type are included in
                // HandsBuiltCount.
                buildStatsHelper.HandsBuiltCount++;

                // A hand with no game type is reported as an error and not built.
                if (hand.GameTypeOption != null)
                {
                    buildStatsHelper.HandleHand(hand, false, false);
                }
                else
                {
                    observer.OnErrorInHand(hand);
                }
            }
            catch (HandProcessingException)
            {
                observer.OnErrorInHand(hand);
            }
            catch (HandHandlingException)
            {
                observer.OnErrorInHand(hand);
            }
            finally
            {
                // Runs for every hand, built or failed, so a failed hand gets OnErrorInHand and
                // then OnItemHandled. Other exception types propagate to BuildStats after this
                // call.
                observer.OnItemHandled(hand);
            }
        }

        /// <summary>
        /// Облегченный импорт, без привязки к реги, без парсинга рук до конца - только дата, стол, где сидел херо                
        /// </summary>
        /// <param name="files">Список файлов для импорта, могут быть файлы или папки</param>
        /// <param name="cancellationToken"></param>
        /// <param name="observer"></param>
        /// <param name="minDatePlayed">Начиная с какой даты импортировать</param>
        /// <returns>Количество импортированных рук</returns>        
        public static int ImportLightFromFiles(IEnumerable<string> files, CancellationToken cancellationToken, LightImportObserver observer, DateTime minDatePlayed)
        {
            // The helper is disposed even when the import throws or is cancelled.
            using (var importHelper = new LightManualImportHelper(observer, cancellationToken, minDatePlayed, 0))
            {
                return importHelper.ImportFromFiles(files);
            }
        }

        /// <summary>
        /// Облегченный импорт, без привязки к реги, без парсинга рук до конца - только дата, стол, где сидел херо
        /// Импортит напрямую из HH                
        /// </summary>
        /// <param name="handHistories">Список руку в формате HH</param>
        /// <param name="cancellationToken"></param>
        /// <param name="observer"></param>
        /// <param name="minDatePlayed">Начиная с какой даты импортировать</param>
        public static int ImportLightFromHh(IEnumerable<string> handHistories, CancellationToken cancellationToken, 
            LightImportObserver observer, DateTime minDatePlayed)
        {
            using (var importHelper = new LightManualImportHelper(observer, cancellationToken, minDatePlayed, 0))
            {
                return importHelper.ImportFromHandHistory(handHistories);
            }
        }
    }
}
