using Npgsql;

namespace Common
{
    public static class ConnectionExtensions
    {
        /// <summary>The connection string to a database on the server (the maintenance database "postgres" when none is named).</summary>
        public static string GetConnectionString(this ServerConnection sc, string databaseName = null)
        {
            return new NpgsqlConnectionStringBuilder
            {
                Host = sc.Host,
                Port = sc.Port,
                Username = sc.User,
                Password = sc.Password,
                Database = string.IsNullOrEmpty(databaseName) ? "postgres" : databaseName
            }.ConnectionString;
        }

        /// <summary>An open connection to the database on the server; throws when the server refuses it.</summary>
        public static NpgsqlConnection Open(this ServerConnection sc, string databaseName = null)
        {
            var connection = new NpgsqlConnection(sc.GetConnectionString(databaseName));
            try
            {
                connection.Open();
            }
            catch
            {
                connection.Dispose();
                throw;
            }
            return connection;
        }
    }
}
