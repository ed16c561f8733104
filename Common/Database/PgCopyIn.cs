using System;
using Npgsql;

namespace Common
{
    /// <summary>
    /// Writes items into a table of the program's database by one binary COPY: each Write adds a row, which a
    /// subclass fills column by column in the order its COPY command names them; Dispose commits the rows.
    /// </summary>
    public abstract class PgCopyIn<T> : IDisposable
    {
        private readonly NpgsqlConnection connection;
        private readonly NpgsqlBinaryImporter importer;
        private bool disposed;

        /// <param name="copyCommand">"COPY table (column, ...) FROM STDIN (FORMAT BINARY)"</param>
        protected PgCopyIn(string copyCommand)
        {
            connection = ConnectionProvider.GetOpened();
            try
            {
                importer = connection.BeginBinaryImport(copyCommand);
            }
            catch
            {
                connection.Dispose();
                throw;
            }
        }

        protected abstract void WriteIntoStream(T data, NpgsqlBinaryImporter writer);

        public void Write(T data)
        {
            importer.StartRow();
            WriteIntoStream(data, importer);
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            try
            {
                importer.Complete();
            }
            finally
            {
                importer.Dispose();
                connection.Dispose();
            }
        }
    }
}
