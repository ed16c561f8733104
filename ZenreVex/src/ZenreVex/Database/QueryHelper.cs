/*
 * Builds a SQL query that fetches hand histories by id and returns the rows in the same order as
 * the ids given.
 */
using System.Collections.Generic;
using System.Text;

namespace ZenreVex.Database
{
  public class QueryHelper
  {
    public static string GetHandsQueryString(IEnumerable<int> handIds)
    {
      StringBuilder sbIds = new StringBuilder();
      foreach (int id in handIds)
      {
        sbIds.Append(id);
        sbIds.Append(",");
      }
      // This drops the trailing comma. With no ids Length is 0, so Remove(-1, 1) throws
      // ArgumentOutOfRangeException.
      sbIds.Remove(sbIds.Length - 1, 1);

      StringBuilder sb = new StringBuilder("select hh_id, room_id,hh from handhistory WHERE hh_id IN (");
      sb.Append(sbIds);
      // The rows are ordered by where ",id," sits in ",ids,". For ids 7,3 the string is ",7,3,",
      // so row 7 (position 1) comes before row 3 (position 3).
      sb.Append(") ORDER BY POSITION(',' || hh_id::text || ',' in ',");
      sb.Append(sbIds);
      sb.Append(",')");

      return sb.ToString();
    }
  }
}
