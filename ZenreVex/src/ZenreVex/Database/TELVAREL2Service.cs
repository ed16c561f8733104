/*
 * Works with a TELVAREL2 database: the schema is recognised by a key_value_int table, and hand
 * histories are read as raw text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.ParseAndProcess;
using Npgsql;

namespace ZenreVex.Database
{
  public partial class TELVAREL2Service : ISideTrackerService
  {
    public string DatabaseName { get; set; }
    public ServerConnection ServerConnection { get; set; }

    public IEnumerable<string> GetNewHands()
    {
      throw new System.NotImplementedException();
    }

    public IEnumerable<string> GetAllHands()
    {
      // Each call opens a new connection through ServerConnection and selects the hh column of
      // every handhistory row.
      return QueryExtensions.ExecuteQuery("select hh from handhistory", dr => dr[0].ToString(), ServerConnection.Open(DatabaseName));
    }

    public IEnumerable<string> GetAllHands(DateTime minDatePlayed)
    {
      // The date is not used, so this returns every hand.
      return GetAllHands();
    }

    public bool VerifyDatabaseType(NpgsqlConnection conn)
    {
      // A supplied connection is used as is. Without one, the table check is run by database name
      // through ServerConnection.
      if (conn != null)
      {
        return PgDatabaseHelper.TableExists("key_value_int", conn);
      }

      return PgDatabaseHelper.TableExists("key_value_int", DatabaseName, ServerConnection);
    }
  }
}
