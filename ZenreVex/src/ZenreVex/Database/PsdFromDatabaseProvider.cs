/*
 * Loads a player's statistics by reading every stored protobuf blob for one nickname and room and
 * merging them into a single object. The instance method runs the query, times it and logs the
 * result. The static overload does the deserializing and merging, so it also works on blobs
 * obtained elsewhere. Report hand data from all blobs are collected first and attached once, after
 * merging.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;
using Npgsql;
using ProtoBuf.Meta;
using Gurock.SmartInspect;
using System.Collections.Generic;

namespace ZenreVex.Database
{
	public class PsdFromDatabaseProvider : IPlayerStatisticsDataProvider
	{
		/// <summary>
		/// When true, report data in the blobs are neither collected nor attached to the merged
		/// result.
		/// </summary>
		public bool IgnoreReportData = false;
		public RuntimeTypeModel PsdProtoModel = null;

		#region Interface IPlayerStatisticsDataProvider implementation

		public PlayerStatisticsData GetPsd(NicknameRoom player)
		{
			LogSessions.Database.EnterMethod($"PsdFromDatabaseProvider.FindPsd({player})");

			var sw = System.Diagnostics.Stopwatch.StartNew();

			var rows = new List<object>();
			using (var connection = ConnectionProvider.GetOpened())
			using (var command = new NpgsqlCommand("select pdi from player_pdi where nickname = @nickname and room_id = @room", connection))
			{
				// A null nickname is sent as database NULL, and "nickname = NULL" matches no row,
				// so the result is then null.
				command.Parameters.AddWithValue("nickname", (object)player.Nickname ?? System.DBNull.Value);
				command.Parameters.AddWithValue("room", (int)player.Room);
				using (var dr = command.ExecuteReader())
					while (dr.Read())
						rows.Add(dr[0]);
			}
			var pdis = rows.ToArray();

			int bytesCount;
			// With no rows, the overload returns null and sets bytesCount to 0.
			var psd = GetPsd(pdis, out bytesCount, IgnoreReportData, PsdProtoModel);

			sw.Stop();
			LogSessions.Database.LogMessage($"Loading {bytesCount} bytes for {sw.Elapsed}");

			LogSessions.Database.LeaveMethod($"PsdFromDatabaseProvider.FindPsd({player})");

			// Speed is logged only when bytes were read. For example, 2,000,000 bytes in 0.5 s
			// logs 4 mb/sec.
			if (bytesCount > 0)
				LogSessions.Database.WatchDouble("Psd load speed mb/sec", bytesCount / 1.0e6 / sw.Elapsed.TotalSeconds);

			return psd;
		}

		public static PlayerStatisticsData GetPsd(object[] pdiArray,
			out int bytesCount,
			bool ignoreReportData = false,
			RuntimeTypeModel psdProtoModel = null)
		{
			try
			{
				PlayerStatisticsData psd = null;
				var cashReports = new List<ReportHandData>();
				var tourneysReports = new List<ReportHandData>();

				bytesCount = 0;
				foreach (var pdi in pdiArray)
				{
					// Each element must be a byte array. Any other type fails the cast, and the
					// catch below wraps that error.
					bytesCount += ((byte[])pdi).Length;
					var dpsd = ProtoHelper.Deserialize<PlayerStatisticsData>((byte[])pdi, psdProtoModel);

					// The first deserialized blob becomes the accumulator and later ones are added
					// into it, so the returned object is that first instance.
					if (psd == null)
						psd = dpsd;
					else
						psd.AddData(dpsd);

					if (dpsd.ReportData != null && !ignoreReportData)
					{
						if (dpsd.ReportData.CashDatas.Count > 0)
							cashReports.AddRange(dpsd.ReportData.CashDatas);
						if (dpsd.ReportData.TourneysDatas.Count > 0)
							tourneysReports.AddRange(dpsd.ReportData.TourneysDatas);
					}
				}

				// Reports are attached once, after all blobs are merged, rather than once per
				// blob.
				if (!ignoreReportData && psd != null)
					psd.AddReportData(cashReports, tourneysReports);

				return psd;
			}
			catch (System.Exception e)
			{
				// Any failure, whether a bad cast or a deserialization error, surfaces as
				// InvalidOperationException with the cause as its inner exception.
				throw new System.InvalidOperationException("Failed to read player's statistics" +
				                                           " data from the database. Please, rebuild stats or create new database.", e);
			}
		}
		#endregion
	}
}
