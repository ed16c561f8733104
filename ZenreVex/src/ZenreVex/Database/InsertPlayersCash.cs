/*
 * Collects players into one multi-row INSERT statement for the players table: each added player
 * becomes a parenthesised tuple appended to the shared BulkStr buffer, and GetQuery joins the
 * column list with the accumulated tuples.
 */
using Common;
using ZenreVex.DataModel;

namespace ZenreVex.Database
{
    public class InsertPlayersCash : DbOpetationsCash<Player>
    {
        public InsertPlayersCash(int saveInterval = 0) : base(saveInterval)
        {
        }

        /// <summary>
        /// Each tuple ends with a comma, and the last one is cut off here. With two players the
        /// text is "VALUES\n(…),\n(…)".
        /// </summary>
        public override string GetQuery() => "INSERT INTO players (room_id, nickname, vpip_cases, pfr_cases, vpip_opps,limp_cases, limp_opps, hands) VALUES" + BulkStr.ToString().CutLastChar();

        /// <summary>
        /// Values are appended in the same order as the column list in GetQuery: room id, nickname,
        /// then the six statistics.
        /// </summary>
        public override void GetBulkStr(Player player)
        {
            BulkStr.Append("\n(");
            BulkStr.Append((int)player.Room);
            BulkStr.Append(",");
            AppendTextLiteral(player.Nickname);
            BulkStr.Append(",");
            BulkStr.Append(player.BaseStats.VpipCases);
            BulkStr.Append(",");
            BulkStr.Append(player.BaseStats.PfrCases);
            BulkStr.Append(",");
            BulkStr.Append(player.BaseStats.VpipOpps);
            BulkStr.Append(",");
            BulkStr.Append(player.BaseStats.LimpCases);
            BulkStr.Append(",");
            BulkStr.Append(player.BaseStats.LimpOpps);
            BulkStr.Append(",");
            BulkStr.Append(player.BaseStats.Hands);
            BulkStr.Append("),");
        }

        /// <summary>
        /// Writes the nickname as a PostgreSQL E'' escape-string literal. Backslashes and single
        /// quotes are each preceded by a backslash, so O'Neil becomes E'O\'Neil'.
        /// </summary>
        private void AppendTextLiteral(string value)
        {
            BulkStr.Append("E'");
            foreach (var c in value)
            {
                if (c == '\\' || c == '\'')
                {
                    BulkStr.Append('\\');
                }

                BulkStr.Append(c);
            }

            BulkStr.Append('\'');
        }
    }
}
