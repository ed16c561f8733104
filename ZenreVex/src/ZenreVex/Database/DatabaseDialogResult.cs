/*
 * Holds a server connection, database name and database type as plain public fields.
 */
using Common;

namespace ZenreVex.Database
{
  public class DatabaseDialogResult
  {
    public ServerConnection ServerConnection;
    public string DatabaseName;
    public DatabaseTypes DatabaseType;
  }
}
