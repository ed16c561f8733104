/*
 * Extends SQL strings with lazy readers that run the query on a new connection and yield one
 * object per row. Column 0 is the database id, column 1 the room and column 2 the history text.
 * Rows that fail to convert are skipped, so the sequence can be shorter than the result set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using ZenreVex.Import.Entities;
using ZenreVex.ParseAndProcess;
using Npgsql;

namespace ZenreVex.Database
{
	public static partial class QueryExtensions
	{
		public static IEnumerable<Hand> ExecuteGetHands(this string q)
		{
			// Because of yield, the connection opens only when enumeration starts and stays open
			// until enumeration ends or the enumerator is disposed.
			using (var connection = ConnectionProvider.GetOpened())
			{
				var command = new NpgsqlCommand(q, connection);
				using (var reader = new CancelableDataReaderProxy(command.ExecuteReader(), command))
					while (reader.Dr.Read())
					{
						var hand = null as Hand;
						try
						{
							// A row is dropped silently when this call throws or returns null.
							hand = Hand.FromDatabaseHh(reader.Dr[0].ToInt(), (Poker.Rooms)reader.Dr[1].ToInt(), reader.Dr[2].ToString());
						}
						catch (Exception)
						{
						}

						if (hand != null)
							yield return hand;
					}
			}
		}

		public static IEnumerable<HandHistoryFromDb> ExecuteHandHistoriesFromDb(this string q)
		{
			using (var connection = ConnectionProvider.GetOpened())
			{
				var command = new NpgsqlCommand(q, connection);
				using (var reader = new CancelableDataReaderProxy(command.ExecuteReader(), command))
					while (reader.Dr.Read())
					{
						var hand = null as HandHistoryFromDb;
						try
						{
							// A DBNull or non-string value in column 2 makes the cast throw, and
							// that row is logged and skipped.
							hand = new HandHistoryFromDb {
								Hh = (string)reader.Dr[2],
								HhDatabaseId = reader.Dr[0].ToInt(),
								Room = (Poker.Rooms)reader.Dr[1].ToInt() };
						}
						catch (Exception e)
						{
							Common.LogSessions.Database
								.LogExceptionUnique("in ExecuteHandHistoriesFromDb", e);
						}

						if (hand != null)
							yield return hand;
					}
			}
		}
	}
}
