/*
 * Combines five database type flags into one value that can serve as an all-types mask.
 */
namespace ZenreVex.Database
{
  public static class DatabaseTypesExtensions
  {
    public static DatabaseTypes AllDatabaseTypes = DatabaseTypes.HM1 | DatabaseTypes.HM2 | DatabaseTypes.PT4 | DatabaseTypes.TELVAREL2 | DatabaseTypes.TELVAREL3;
  }
}
