using System;
using Npgsql;

namespace ZenreVex.Database
{
	/// <summary>
	/// A reader of a command's rows that, disposed before its last row is read, cancels the command,
	/// so that the rest of the rows are not read from the server first.
	/// </summary>
	public class CancelableDataReaderProxy : IDisposable
	{
		private readonly NpgsqlCommand command;

		public CancelableDataReaderProxy(NpgsqlDataReader reader, NpgsqlCommand command)
		{
			Dr = reader;
			this.command = command;
		}

		public NpgsqlDataReader Dr { get; }

		public void Dispose()
		{
			try
			{
				// The cancel must come before Dr.Dispose, since after that the reader is closed
				// and would already have read the remaining rows.
				if (!Dr.IsClosed && Dr.HasRows)
					command?.Cancel();
			}
			catch (Exception)
			{
				// the command ended meanwhile: nothing left to cancel
			}

			try
			{
				// Exceptions from Dispose other than query_canceled propagate to the caller.
				Dr.Dispose();
			}
			catch (PostgresException e) when (e.SqlState == "57014")
			{
				// query_canceled: the cancel above reached the server
			}
		}
	}
}
