using Npgsql;

namespace Common
{
    /// <summary>Names the server and database that the program's queries go to.</summary>
    public interface IConnectionProvider
    {
        ServerConnection ServerConnection { get; }

        string DatabaseName { get; }
    }

    /// <summary>Opens connections to the program's database, as its IConnectionProvider (the settings) names it.</summary>
    public static class ConnectionProvider
    {
        public static IConnectionProvider IConnectionProvider { get; set; }

        public static NpgsqlConnection GetOpened()
        {
            return IConnectionProvider.ServerConnection.Open(IConnectionProvider.DatabaseName);
        }
    }
}
