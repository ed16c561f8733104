/*
 * Tracks which stored tournament summaries still need building, using counters in key_value and
 * the last_import_nmb column of each row. A summary is unbuilt when its last_import_nmb differs
 * from the current import number and its id is above the stored maximum built id. MarkSummaryBuilt
 * stamps a row with the current import number, and MarkMaxSummaryIdBuilt moves the id cursor
 * forward. HasAnyUnbuiltSummaries compares a total count with a built count, which the two
 * Increment methods raise. A reset sets the cursor and the built count back to zero, so every row
 * not stamped with the current import number is returned again.
 */
using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Database;
using Npgsql;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
	public class UnbuiltTournamentSummariesProvider
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void MarkMaxSummaryIdBuilt(int summaryId) => DatabaseService.SetValue(DatabaseService.MaxImportedSummaryIdKey, summaryId);

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void MarkSummaryBuilt(long tournamentId, Rooms room) => string.Format("update tournament_summaries set last_import_nmb = {0} where room_id = {1} and tournament_id={2}", DatabaseService.GetIntValue(DatabaseService.ImportNumberKey), (short)room, tournamentId).ExecuteNonQuery();

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool HasAnyUnbuiltSummaries() => DatabaseService.GetIntValue(DatabaseService.TournamentSummariesCountKey) - DatabaseService.GetIntValue(DatabaseService.TournamentSummariesBuiltCountKey) > 0;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool HasAnyBuiltSummary() => DatabaseService.GetIntValue(DatabaseService.TournamentSummariesBuiltCountKey) > 0;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void IncrementSummariesCount(int value) => DatabaseService.IncrementValue(DatabaseService.TournamentSummariesCountKey, value);

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void IncrementSummariesBuiltCount(int value) => DatabaseService.IncrementValue(DatabaseService.TournamentSummariesBuiltCountKey, value);

		/// <summary>
		/// Ascending id order makes the last row read the largest id returned, and each data blob
		/// is deserialized with ProtoHelper into TournamentSummaryParseData.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public IEnumerable<TournamentSummaryDbData> GetUnbuiltSummaries() => string.Format("\r\nselect id, data from tournament_summaries \r\nwhere last_import_nmb != {0} \r\nand id > {1}\r\norder by id asc", DatabaseService.GetIntValue(DatabaseService.ImportNumberKey), DatabaseService.GetIntValue(DatabaseService.MaxImportedSummaryIdKey)).ExecuteQuery(dr => new TournamentSummaryDbData()
		{
		    IdInDatabase = Convert.ToInt32(dr[0]),
		    Data = ProtoHelper.Deserialize<TournamentSummaryParseData>((byte[]) dr[1])
		});

		/// <summary>
		/// Both updates run in one command string, and the last_import_nmb values of the rows are
		/// left as they are.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ResetBuiltStates() => string.Format("\r\nupdate key_value set value = 0 where key='{0}';\r\nupdate key_value set value = 0 where key='{1}';", DatabaseService.MaxImportedSummaryIdKey, DatabaseService.TournamentSummariesBuiltCountKey).ExecuteNonQuery();

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnResetRequested(object args) => ResetBuiltStates();
	}
}
