/*
 * Stores range report results in the reports table, with header and data serialized by
 * ProtoHelper. A result under MaxHandsToStoreAsBytea hands, with no data, or with no filter
 * entries is written to a bytea data column. A larger one is split into parts saved as PostgreSQL
 * large objects, and their ids are kept in the header. Readers and DeleteReport load the header
 * first to learn which form was used, and SaveReport deletes before inserting. The second
 * GetReportData sums stored per-player statistics for one game type.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Database;
using ZenreVex.Poker;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace ZenreVex.RangeResearch
{
    public class RangeResearchDbServiceOnlyPlayers : IRangeResearchDbService
    {
        /// <summary>
        /// A count of hands: results at or above it, when they carry filter data, go to large
        /// objects.
        /// </summary>
        public const int MaxHandsToStoreAsBytea = 50000000;
        public const int ChunksCountToSplitLargeObject = 20;

        public void SaveReport(RangeReportResult result)
        {
            if (result == null)
                throw new ArgumentNullException(nameof(result));

            // Deleting first frees the old large objects and removes the row, so the INSERT below
            // never meets an existing report_id.
            DeleteReport(result.Header.Report.Id);

            LogSessions.RangeResearch.EnterMethod(nameof(SaveReport));

            var stopwatch = Stopwatch.StartNew();

            // All three conditions must hold for the large object path. Otherwise even a big
            // result goes into a single bytea cell.
            if (result.Data.Data != null && result.Data.Data.HandsCount >= MaxHandsToStoreAsBytea && result.Data.Data.FiltersData.Any())
            {
                LogSessions.RangeResearch.LogMessage($"Saving report data as large object, hands={result.Data.Data?.HandsCount}");

                result.Header.IsSavedAsLargeObjects = true;

                // The value passed to SplitOn is the filter count divided by this divisor, floored
                // at 1. For example, 120 filters with 60,000,000 hands give 120 / 50 = 2, and 30
                // filters give 0, raised to 1.
                var chunks = result.Data.Data.HandsCount > 300000000 ? 2 : 50;

                result.Header.LargeObjectIds = result.Data.SplitOn(Math.Max(1, result.Data.Data.FiltersData.Count / chunks))
                                                     .Select(x => PgDatabaseHelper.SerializeLargeObect(x))
                                                     .ToList();

                // The row holds only the header. The payload lives in the large objects listed in
                // LargeObjectIds.
                QueryExtensions.ExecuteNonQuery($"INSERT INTO reports(report_id, header) VALUES({result.Header.Report.Id}, :header)",
                    new NpgsqlParameter("header", NpgsqlTypes.NpgsqlDbType.Bytea) { Value = ProtoHelper.SerializeToBytes(result.Header) });

                stopwatch.Stop();
                LogSessions.RangeResearch.LogMessage($"Report saved for {stopwatch.Elapsed}");
            }
            else
            {
                LogSessions.RangeResearch.LogMessage($"Saving report data as bytea cell, hands={result.Data.Data?.HandsCount}");

                // Both fields are reset so that a reused header cannot point readers at large
                // objects.
                result.Header.IsSavedAsLargeObjects = false;
                result.Header.LargeObjectIds = null;

                QueryExtensions.ExecuteNonQuery($"INSERT INTO reports(report_id, header, data) VALUES({result.Header.Report.Id}, :header, :data)",
                    new NpgsqlParameter("header", NpgsqlTypes.NpgsqlDbType.Bytea) { Value = ProtoHelper.SerializeToBytes(result.Header) },
                    new NpgsqlParameter("data", NpgsqlTypes.NpgsqlDbType.Bytea) { Value = ProtoHelper.SerializeToBytes(result.Data) });

                stopwatch.Stop();
                LogSessions.RangeResearch.LogMessage($"Report saved for {stopwatch.Elapsed}");
            }

            LogSessions.RangeResearch.LeaveMethod(nameof(SaveReport));
        }

        /// <summary>
        /// Returns null when no header row exists and when reading the large objects fails; the
        /// failure is logged.
        /// </summary>
        public RangeReportResultData GetReportData(int reportId, int gameTypeOptionId, IReportLoadingObserver observer)
        {
            var header = GetReportHeader(reportId);

            if (header == null)
            {
                return null;
            }

            if (!header.IsSavedAsLargeObjects)
            {
                // FirstOrDefault yields null if the row is gone by the time this second query
                // runs.
                return QueryExtensions.ExecuteQuery($"SELECT data FROM reports WHERE report_id = {reportId}", dr => ProtoHelper.Deserialize<RangeReportResultData>((byte[])dr[0])).FirstOrDefault();
            }

            try
            {
                // Each id is read back in stored order, and the parts are merged by
                // FromSplittedData.
                return RangeReportResultData.FromSplittedData(header.LargeObjectIds.ToList(id => PgDatabaseHelper.DeserializeLargeObject<RangeReportResultData>(id)));
            }
            catch (Exception exception)
            {
                LogSessions.RangeResearch.LogExceptionUnique("in RangeResearchDb.GetReportData", exception);
                return null;
            }
        }

        /// <summary>
        /// Players with no stored data, or no data for the game type, add nothing but still count
        /// toward the observer's progress. Cancellation stops the loop and returns the partial sum.
        /// </summary>
        public GameTypeStatData GetReportData(IEnumerable<NicknameRoom> players, IRangeReportBuildObserver observer, int gameTypeOptionId, System.Threading.CancellationToken cancellationToken)
        {
            var result = new GameTypeStatData();
            var psdProvider = new PsdFromDatabaseProvider()
            {
                IgnoreReportData = true,
                PsdProtoModel = PlayerStatisticsData.RangeReseachTypeModel,
            };

            foreach (var nick in players)
            {
                if (cancellationToken.IsCancellationRequested)
                    break;

                var psd = psdProvider.GetPsd(nick);

                if (psd != null)
                {
                    var gtPsd = psd.GetGameTypeDataFull(gameTypeOptionId);

                    if (gtPsd != null)
                    {
                        result.AddData(gtPsd);
                    }
                }

                observer?.OnPlayersDataLoaded();
            }

            return result;
        }

        public bool HasData(int reportId)
        {
            // Gives true only when a row for the report exists.
            return QueryExtensions.ExecuteInt($"SELECT 1 FROM reports WHERE report_id = {reportId}") == 1;
        }

        public void DeleteReport(int reportId)
        {
            // The header is read first because the large object ids live only there and would be
            // unreachable once the row is deleted.
            var header = GetReportHeader(reportId);

            if (header != null)
            {
                if (header.IsSavedAsLargeObjects)
                {
                    try
                    {
                        header.LargeObjectIds?.ForEach(id => PgDatabaseHelper.DeleteLargeObject(id));
                    }
                    catch (Exception exception)
                    {
                        // A failed large object delete is logged, and the row is still deleted
                        // below.
                        LogSessions.RangeResearch.LogExceptionUnique("in RangeResearchDb.DeleteReport", exception);
                    }
                }
            }

            QueryExtensions.ExecuteNonQuery($"DELETE FROM reports WHERE report_id = {reportId}");
        }

        public IEnumerable<RangeReportResultHeader> GetAllReportHeaders()
        {
            return QueryExtensions.ExecuteQuery("SELECT header FROM reports", dr => ProtoHelper.Deserialize<RangeReportResultHeader>((byte[])dr[0]));
        }

        /// <summary>
        /// Each header is cleared and written back in place, so rows stay but their headers are
        /// rewritten.
        /// </summary>
        public void ClearReportsData()
        {
            foreach (var h in GetAllReportHeaders())
            {
                h.ClearData();

                SaveReportHeader(h);
            }
        }

        public RangeReportResultHeader GetReportHeader(int reportId)
        {
            // Null when the report has no row.
            return QueryExtensions.ExecuteQuery($"SELECT header FROM reports WHERE report_id = {reportId}", dr => ProtoHelper.Deserialize<RangeReportResultHeader>((byte[])dr[0])).FirstOrDefault();
        }

        public void SaveReportHeader(RangeReportResultHeader header)
        {
            // UPDATE writes nothing when no row exists for the id, so the header must have been
            // saved by SaveReport first.
            QueryExtensions.ExecuteNonQuery($"UPDATE reports SET header = :header WHERE report_id = {header.Report.Id}",
                new NpgsqlParameter("header", NpgsqlTypes.NpgsqlDbType.Bytea) { Value = ProtoHelper.SerializeToBytes(header) });
        }
    }
}
