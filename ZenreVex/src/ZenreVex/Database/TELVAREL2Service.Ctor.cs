using Common;

namespace ZenreVex.Database
{
  public partial class TELVAREL2Service
  {
    /// <summary>A database of the program's version 2 on the server, imported as a side tracker.</summary>
    public TELVAREL2Service(string databaseName, ServerConnection serverConnection)
    {
      DatabaseName = databaseName;
      ServerConnection = serverConnection;
    }
  }
}
