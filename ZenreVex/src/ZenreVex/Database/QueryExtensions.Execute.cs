using System;
using System.Collections.Generic;
using System.Diagnostics;
using Common;
using Gurock.SmartInspect;
using Npgsql;

namespace ZenreVex.Database
{
	/// <summary>
	/// Queries given as text: on the program's database (ConnectionProvider) unless a connection is given;
	/// a given connection is closed when the query is done with it.
	/// </summary>
	public static partial class QueryExtensions
	{
		private static readonly Session QueryLog = new Session(SiAuto.Si, "Database");

		/// <summary>
		/// Opens its own connection from ConnectionProvider and disposes it once the command has
		/// run.
		/// </summary>
		public static int ExecuteNonQuery(this string query, params NpgsqlParameter[] parameters)
		{
			using (var connection = ConnectionProvider.GetOpened())
				return ExecuteNonQuery(query, connection, parameters);
		}

		public static int ExecuteNonQuery(this string query, NpgsqlConnection connection, params NpgsqlParameter[] parameters)
		{
			using (var command = new NpgsqlCommand(query, connection))
			{
				command.Parameters.AddRange(parameters);
				return command.ExecuteNonQuery();
			}
		}

		/// <summary>The rows of the query, each made by the selector, read as they are enumerated; the running command is put in commandReference, to be cancelled;
		/// the query, its rows and time are logged at logLevel.</summary>
		public static IEnumerable<T> ExecuteQuery<T>(this string query, Func<NpgsqlDataReader, T> selector, NpgsqlConnection connection = null, ObjectReference<NpgsqlCommand> commandReference = null, Level logLevel = Level.Verbose)
		{
			// This is an iterator, so nothing below runs until the first MoveNext. The time counts
			// from the start of enumeration and includes the caller's work between rows.
			var stopwatch = Stopwatch.StartNew();
			int rows = 0;
			// A given connection is disposed here as well, when enumeration ends or the enumerator
			// is disposed.
			using (var conn = connection ?? ConnectionProvider.GetOpened())
			using (var command = new NpgsqlCommand(query, conn))
			{
				if (commandReference != null)
					commandReference.Value = command;
				try
				{
					using (var reader = command.ExecuteReader())
						while (reader.Read())
						{
							rows++;
							yield return selector(reader);
						}
					// Logged only after the last row. A caller that stops early disposes the
					// enumerator, which runs the finally below and logs nothing.
					QueryLog.LogObject(logLevel, query, new { Rows = rows, stopwatch.ElapsedMilliseconds });
				}
				finally
				{
					// Cleared in finally so the reference never outlives the command, also when
					// the query throws or enumeration stops early.
					if (commandReference != null)
						commandReference.Value = null;
				}
			}
		}

		public static IEnumerable<T> ExecuteQuery<T>(this string query, Func<NpgsqlDataReader, T> selector, ObjectReference<NpgsqlCommand> commandReference)
		{
			return ExecuteQuery(query, selector, null, commandReference);
		}

		/// <summary>The first column of the first row, converted; default(T) when there is no row or it is NULL.</summary>
		public static T ExecuteSingleValue<T>(this string query, Func<object, T> convert = null, NpgsqlConnection connection = null)
		{
			using (var conn = connection ?? ConnectionProvider.GetOpened())
			using (var command = new NpgsqlCommand(query, conn))
			{
				object value = command.ExecuteScalar();
				// ExecuteScalar gives null when there is no row and DBNull for a SQL NULL.
				if (value == null || value is DBNull)
					return default(T);
				// Without convert the value goes through Convert.ChangeType, which needs an
				// IConvertible value; e.g. a bigint count 5 asked for as int gives 5.
				return convert != null ? convert(value) : (T)Convert.ChangeType(value, typeof(T));
			}
		}

		/// <summary>The first column of the first row as an int (0 when there is none); the query and its time are logged at logLevel.</summary>
		public static int ExecuteInt(this string query, NpgsqlConnection connection = null, ObjectReference<NpgsqlCommand> commandReference = null, Level logLevel = Level.Verbose)
		{
			var stopwatch = Stopwatch.StartNew();
			using (var conn = connection ?? ConnectionProvider.GetOpened())
			using (var command = new NpgsqlCommand(query, conn))
			{
				if (commandReference != null)
					commandReference.Value = command;
				try
				{
					object value = command.ExecuteScalar();
					// A value above int.MaxValue makes Convert.ToInt32 throw OverflowException.
					int result = value == null || value is DBNull ? 0 : Convert.ToInt32(value);
					QueryLog.LogObject(logLevel, query, new { Result = result, stopwatch.ElapsedMilliseconds });
					return result;
				}
				finally
				{
					if (commandReference != null)
						commandReference.Value = null;
				}
			}
		}

		public static string ExecuteString(this string query, NpgsqlConnection connection = null)
		{
			return ExecuteSingleValue(query, x => x.ToString(), connection);
		}
	}
}
