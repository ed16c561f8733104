/*
 * Finds which side-tracker schema a PostgreSQL database holds and returns the matching service. It
 * can also build a service straight from a known type, and it maps a service back to a tracker
 * name. Detection checks HM2, HM1, PT4, TELVAREL2 and TELVAREL3 in that order, each over its own
 * connection. The first VerifyDatabaseType that returns true wins, so when a database satisfies
 * more than one check, moving a block changes which service is chosen.
 */
using System;
using Common;
using Npgsql;

namespace ZenreVex.Database
{
  public class SideTrackersHelper
  {
    /// <summary>
    /// Returns null when the database does not exist, when no schema check passes, or when a
    /// SocketException is caught and logged. Any other exception reaches the caller.
    /// </summary>
    public static ISideTrackerService GetSideTrackerService(ServerConnection sc, string databaseName)
    {
      try
      {
        if (!PgDatabaseHelper.DatabaseExists(databaseName, sc))
          return null;

        ISideTrackerService hm2Service = new HM2Service(databaseName, sc);

        // Each check opens and disposes its own connection, so one failed check leaves no
        // connection open for the next.
        using (NpgsqlConnection hm2Connection = sc.Open(databaseName))
        {
          if (hm2Service.VerifyDatabaseType(hm2Connection))
          {
            return hm2Service;
          }
        }

        ISideTrackerService hm1Service = new HM1Service(databaseName, sc);

        using (NpgsqlConnection hm1Connection = sc.Open(databaseName))
        {
          if (hm1Service.VerifyDatabaseType(hm1Connection))
          {
            return hm1Service;
          }
        }

        ISideTrackerService pt4Service = new PT4Service(databaseName, sc);

        using (NpgsqlConnection pt4Connection = sc.Open(databaseName))
        {
          if (pt4Service.VerifyDatabaseType(pt4Connection))
          {
            return pt4Service;
          }
        }

        ISideTrackerService telvaRel2Service = new TELVAREL2Service(databaseName, sc);

        using (NpgsqlConnection telvaRel2Connection = sc.Open(databaseName))
        {
          if (telvaRel2Service.VerifyDatabaseType(telvaRel2Connection))
          {
            return telvaRel2Service;
          }
        }

        ISideTrackerService telvaRel3Service = new TELVAREL3Service(databaseName, sc);

        using (NpgsqlConnection telvaRel3Connection = sc.Open(databaseName))
        {
          if (telvaRel3Service.VerifyDatabaseType(telvaRel3Connection))
          {
            return telvaRel3Service;
          }
        }
      }
      catch (System.Net.Sockets.SocketException e)
      {
        // The message includes the server connection and the database name, and LogExceptionUnique
        // is used for repeated failures.
        Common.LogSessions.AutoImport.LogExceptionUnique(string.Format("Can't open connection to side tracker: {0};{1}", sc, databaseName), e);
      }
      return null;
    }
    /// <summary>
    /// Maps a declared database type straight to its service without checking the database. Types
    /// without a case throw NotImplementedException.
    /// </summary>
    public static ISideTrackerService GetSideTrackerService(DatabaseTypes dbType,
                                                          string databaseName,
                                                          ServerConnection sc)
    {
      switch (dbType)
      {
        case DatabaseTypes.TELVAREL2:
          return new TELVAREL2Service(databaseName, sc);
        case DatabaseTypes.TELVAREL3:
          return new TELVAREL3Service(databaseName, sc);
        case DatabaseTypes.HM2:
          return new HM2Service(databaseName, sc);
        case DatabaseTypes.HM1:
          return new HM1Service(databaseName, sc);
        case DatabaseTypes.PT4:
          return new PT4Service(databaseName, sc);
        default:
          throw new NotImplementedException();
      }
    }

    public static string GetSideTracker(ISideTrackerService iSideTrackerService)
    {
      if (iSideTrackerService == null)
        return null;

      // The comparison uses the exact runtime type, so a subclass of one of these services reaches
      // the final throw.
      var type = iSideTrackerService.GetType();

      if (type == typeof(HM2Service))
      {
        return SideTrackers.HM2.ToString();
      }
      else if (type == typeof(HM1Service))
      {
        return SideTrackers.HM1.ToString();
      }
      else if (type == typeof(PT4Service))
      {
        return SideTrackers.PT4.ToString();
      }
      else if (type == typeof(TELVAREL2Service))
      {
        // The TELVAREL names are returned as literal strings, while the other trackers take their
        // names from the SideTrackers enum.
        return "TELVAREL2";
      }
      else if (type == typeof(TELVAREL3Service))
      {
        return "TELVAREL3";
      }

      throw new NotImplementedException();
    }
  }
}
