/*
 * Selects the players a range report covers and aggregates their stats across all hand histories.
 * FindPlayers is a lazy iterator. With no expression filters it judges players from the in-memory
 * players repository. Otherwise it streams player_pdi rows and builds each player's stat map piece
 * by piece until that player's hands are all counted, then evaluates the report expression. Both
 * paths use IsMatchStep1 for the room, base-stats and color-marker checks. CalculateStats
 * processes hand histories in parallel with one helper per thread, merges their results and
 * reports progress through an observer that is locked on each update.
 */
using Gurock.SmartInspect;
using Npgsql;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Import;
using ZenreVex.Import.Entities;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.RangeResearch
{
    public class RangeReportBuildHelper
    {
        /// <summary>
        /// Resolved once in the static constructor and shared by every call; IsMatchStep1 reads it
        /// only when the report's base-stats range is not the default.
        /// </summary>
        private static readonly PlayersBaseStatsRepository baseStatsRepository;

        private static readonly IColorMarkersProvider _colorMarkerProvider;

        /// <summary>
        /// Runs on first use of the class, so Workflow must already be able to supply both services
        /// by then.
        /// </summary>
        static RangeReportBuildHelper()
        {
            baseStatsRepository = Workflow.Get<PlayersBaseStatsRepository>();
            _colorMarkerProvider = Workflow.Get<IColorMarkersProvider>();
        }

        /// <summary>
        /// Because this is an iterator, nothing here runs until enumeration starts, including the
        /// null and loaded checks; a caller sees those exceptions on the first MoveNext, not at the
        /// call.
        /// </summary>
        public static IEnumerable<NicknameRoom> FindPlayers(
            RangeReport report,
            CancellationToken cancellationToken,
            IRangeReportBuildObserver observer)
        {
            if (report == null) throw new ArgumentNullException(nameof(report));

            // The check covers non-default base-stats ranges and the reg and fish options; a
            // default range with neither option proceeds without the repository being loaded.
            if (!report.BaseStatsRange.IsDefault() || report.IsFish || report.IsReg)
            {
                if (!baseStatsRepository.IsLoaded)
                {
                    throw new InvalidOperationException("BaseStatsRepository is not loaded");
                }
            }

            LogSessions.RangeResearch.EnterMethod("FindPlayers");
            var gameTypeOption = ConfigGameTypes.I.GetGameTypeOrThrow(report.GameTypeOptionId);
            // A default range means IsMatchStep1 skips the per-player base-stats lookup entirely.
            var calculateForAllPlayers = report.BaseStatsRange.IsDefault();

            var playersRepository = Workflow.Get<PlayersRepository>();
            playersRepository.WaitUntilLoaded();
            // An AliasId of 0 means no alias restriction.
            var alias = report.AliasId != 0 ? report.AliasId.GetEntity<PlayerAlias>() : null;

            // Without expression filters, every decision can be made from repository data alone,
            // so no database read is needed.
            if (report.Expression.FiltersIds.Count == 0)
            {
                foreach (var player in playersRepository
                    .GetAllPlayers()
                    .Where(x => alias == null || alias.Contains(x.Player)))
                {
                    if (ConfigHeronames.I.IsHero(player.Player.Nickname, player.Player.Room)) continue;

                    // Counts every non-hero candidate examined, whether or not it ends up
                    // matching.
                    observer?.OnFindingPlayerProcessed();
                    // check default conditions
                    if (IsMatchStep1(player.Player, report, calculateForAllPlayers, gameTypeOption, player.HandsCount))
                    // check hands range
                    {
                        if (!report.BaseStatsRange.HandsRange.Contains(player.HandsCount, 0))
                            continue;

                        observer?.OnPlayerFound();
                        yield return player.Player;
                    }
                }
                LogSessions.RangeResearch.LeaveMethod("FindPlayers");
                yield break;
            }

            var statsHelper = new Dictionary<NicknameRoom, PsdStatsHelper>();
            var filtersStringsGuids = report.Expression.FiltersIds.Select(x => x.GetFilterShortId()).ToList();
            using (var conn = ConnectionProvider.GetOpened())
            {
                // The alias query narrows rows by nickname only. The alias.Contains check below
                // then applies the room, since one nickname can appear in several rooms.
                using (var cmd =
                    new NpgsqlCommand(
                        alias == null || alias.Players.Count == 0
                            ? "select nickname, room_id, pdi_map, hands_count from player_pdi"
                            : "select nickname, room_id, pdi_map, hands_count from player_pdi where nickname = any(@nicknames)",
                        conn))
                {
                    if (alias != null && alias.Players.Count != 0)
                        cmd.Parameters.AddWithValue("nicknames", alias.Players.Select(x => x.Nickname).ToArray());

                    using (var dr = new CancelableDataReaderProxy(cmd.ExecuteReader(), cmd))
                    {
                        while (dr.Dr.Read())
                        {
                            // Stops reading on cancellation. Players not yet complete are not
                            // evaluated, and the iterator finishes normally.
                            if (cancellationToken.IsCancellationRequested)
                                break;

                            // Column 0 is the nickname and column 1 the numeric room id, cast to
                            // Rooms.
                            var nicknameRoom = dr.Dr[0].ToString().ToNicknameRoom((Rooms)Convert.ToInt32(dr.Dr[1]));
                            if (ConfigHeronames.I.IsHero(nicknameRoom.Nickname, nicknameRoom.Room) ||
                                alias != null && !alias.Contains(nicknameRoom)) continue;

                            PsdStatsHelper helper;
                            // The first row for a player stores the step-one result and the
                            // player's total hand count from the repository; later rows reuse this
                            // accumulator.
                            if (!statsHelper.TryGetValue(nicknameRoom, out helper))
                            {
                                helper = new PsdStatsHelper
                                        {
                                            IsPassStep1 = IsMatchStep1(nicknameRoom, report, calculateForAllPlayers,
                                                gameTypeOption, playersRepository.GetPlayer(nicknameRoom).HandsCount)
                                        };
                                statsHelper.Add(nicknameRoom, helper);
                                // A player is evaluated only once the summed hands_count of its
                                // rows equals this total exactly.
                                helper.TotalHandsCount = playersRepository.GetPlayer(nicknameRoom).HandsCount;
                                // check hands range
                                if (!report.BaseStatsRange.HandsRange.Contains(helper.TotalHandsCount, 0))
                                    helper.IsPassStep1 = false;
                            }
                            // Hands are added for every row, including rows of players that failed
                            // step one, so completion can be detected in both branches. Example: a
                            // total of 500 with rows of 200 and 300 completes on the second row.
                            helper.CurrentHandsCount += dr.Dr[3].ToInt();

                            if (helper.IsPassStep1)
                            {
                                Dictionary<ushort, StatData> map;
                                try
                                {
                                    using (var ms = new MemoryStream((byte[]) dr.Dr[2]))
                                    {
                                        map = PsdStatMapHelper.ReadMap(ms, report.GameTypeOptionId, filtersStringsGuids);
                                    }
                                }
                                catch (Exception e)
                                {
                                    // The failing row's hands are already counted, so its data is
                                    // left out of the merged map and the player can still
                                    // complete.
                                    LogSessions.RangeResearch.LogExceptionUnique("in deserializing psd_map", e);
                                    continue;
                                }

                                if (map == null || map.Count == 0) continue;

                                // The first non-empty map becomes the base, and later rows are
                                // merged into it.
                                if (helper.Map == null)
                                {
                                    helper.Map = new PsdStatMap {Data = map};
                                }
                                else
                                {
                                    helper.Map.Add(map);
                                }

                                if (helper.TotalHandsCount != helper.CurrentHandsCount)
                                    continue;

                                // Completed players are dropped from the dictionary, so only
                                // players with rows still pending are held in memory.
                                statsHelper.Remove(nicknameRoom); // to decrease memory consump.

                                observer?.OnFindingPlayerProcessed();
                                // check all conditions from psd map (big data & stats treatments)
                                if (ExpressionHelper.TryEvaluate(report.Expression, helper.Map) is true)
                                {
                                    observer?.OnPlayerFound();
                                    yield return nicknameRoom;
                                }
                            }
                            else
                            {
                                // Failing players are still tracked until their rows are all read,
                                // so each player reports one processed event.
                                if (helper.TotalHandsCount == helper.CurrentHandsCount)
                                {
                                    statsHelper.Remove(nicknameRoom);
                                    observer?.OnFindingPlayerProcessed();
                                }
                            }
                        }
                    }
                }
            }
            LogSessions.RangeResearch.LeaveMethod("FindPlayers");
        }

        /// <summary>
        /// Step-one test in a fixed order: room, then base stats and hands range, then color
        /// marker.
        /// </summary>
        private static bool IsMatchStep1(NicknameRoom nicknameRoom, RangeReport report, bool calculateForAllPlayers, GameTypeOption gameTypeOption, int hands)
        {
            // A null report room accepts every room.
            if (report.Room != null && report.Room != nicknameRoom.Room) return false;

            if (!calculateForAllPlayers)
            {
                var baseStats = baseStatsRepository.Get(nicknameRoom.Nickname, nicknameRoom.Room);
                if (baseStats == null || !report.BaseStatsRange.HitsExceptHandsRange(baseStats) ||
                    !report.BaseStatsRange.HandsRange.Contains(hands, 0)) return false; //check base stats
            }

            // A marker lookup happens only when a specific marker, reg or fish is requested; a
            // player with no marker is rejected.
            if (report.ColorMarkerId != Guid.Empty || report.IsReg || report.IsFish)
            {
                var marker = _colorMarkerProvider.GetMarker(nicknameRoom, gameTypeOption)?.ColorMarker;
                if (marker == null) return false;
                if (report.ColorMarkerId != Guid.Empty && report.ColorMarkerId != marker.Id) return false;

                // IsReg takes precedence: with both IsReg and IsFish set, only the reg requirement
                // applies.
                if (report.IsReg)
                {
                    if (!marker.IsReg) return false;
                }
                else if (report.IsFish && marker.IsReg)
                    return false;
            }

            return true;
        }

        public static GameTypeStatData CalculateStats(
            List<Filter> stats,
            bool calculateForAllPlayers,
            HashSet<NicknameRoom> players,
            IRangeReportBuildObserver observer,
            GameTypeOption gameTypeOption,
            CancellationToken calCancellationToken)
        {
            LogSessions.RangeResearch.EnterMethod("RangeReportBuildHelper.CalculateStats");
            observer.OnCalculatingStatsStarted();
            // Total hands become the progress denominator that HandsProcessed counts toward.
            observer.HandsToProcess = DatabaseService.GetHandsCount();

            var filtersGraph = new FiltersGraphBuilder(stats).BuildGraph();
            var filterGroupProxies = Workflow.Get<PreparedFiltersRepository>().GetFilterGroupsToImport(gameTypeOption.GameType).ToList();

            // Each thread gets its own helper, so ProcessHandHistory needs no locking;
            // trackAllValues is true so Values can enumerate every thread's helper after the loop.
            var calculateStatsHelper = new ThreadLocal<RangeReportCalculateStatsHelper>(
                () => new RangeReportCalculateStatsHelper(filtersGraph, filterGroupProxies, calculateForAllPlayers, players, gameTypeOption),
                true);

            try
            {
                // An exception in one hand is logged and swallowed, so the remaining hands
                // continue; the finally block counts failed hands as processed too.
                DatabaseService.GetAllHandHistoryRows().AsParallel()
                    .WithCancellation(calCancellationToken)
                    .ForAll((x) =>
                    {
                        try
                        {
                            HitCaseOpp(calculateStatsHelper.Value.ProcessHandHistory(x), observer);
                        }
                        catch (Exception e)
                        {
                            LogSessions.RangeResearch.LogExceptionUnique(
                                "in CalculateStats.ProcessHandHistory", e);
                        }
                        finally
                        {
                            // The same observer lock is taken in HitCaseOpp, so the counter and
                            // the case callbacks never run concurrently.
                            lock (observer)
                            {
                                observer.HandsProcessed++;
                            }
                        }
                    });
            }
            catch (OperationCanceledException)
            {
                // Cancellation is logged only, and the partial per-thread results below are still
                // merged and returned.
                LogSessions.RangeResearch.LogMessage("Range Report stats calculation has been cancelled");
            }
            var result = new PlayerStatisticsData();

            // Merges each thread's accumulated data into one result.
            foreach (var psd in calculateStatsHelper.Values.Select(x => x.Psd))
            {
                result.AddData(psd, true);
            }
            observer.OnCalculatingStatsCompleted();
            LogSessions.RangeResearch.LeaveMethod("RangeReportBuildHelper.CalculateStats");

            // Only the data for the requested game type is returned.
            return result.GetGameTypeData(gameTypeOption.Id);
        }

        /// <summary>
        /// Counts each item as an opportunity and each item with Case set as a hit. Example: three
        /// items, two with Case set, report OnStatCaseOppsFound(2, 3). A null list reports nothing.
        /// </summary>
        private static void HitCaseOpp(List<HitCaseOpp> result, IRangeReportBuildObserver observer)
        {
            if (result != null)
            {
                int hitCount = 0, oppCount = 0;
                foreach (var item in result)
                {
                    oppCount++;
                    if (item.Case)
                    {
                        hitCount++;
                    }
                }
                lock(observer)
                {
                    observer.OnStatCaseOppsFound(hitCount, oppCount);
                }
            }
        }

        /// <summary>
        /// Per-player accumulator for FindPlayers while its player_pdi rows are read: the merged
        /// map, the expected and summed hand counts, and the step-one result.
        /// </summary>
        private class PsdStatsHelper
        {
            public PsdStatMap Map;
            public int TotalHandsCount;
            public int CurrentHandsCount;
            public bool IsPassStep1;
        }
    }
}
