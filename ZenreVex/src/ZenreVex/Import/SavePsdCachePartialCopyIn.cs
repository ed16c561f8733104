/*
 * Writes one PlayerStatisticsData as a row of a PostgreSQL binary COPY: nickname, room number, the
 * serialized statistics, their stat map, the serialized winnings summary and its total hand count.
 */
using System.Runtime.CompilerServices;

using Common;

using ZenreVex.DataModel;

using NpgsqlTypes;


namespace ZenreVex.Import {
    public partial class SavePsdCachePartialCopyIn : PgCopyIn<PlayerStatisticsData> {

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void WriteIntoStream(PlayerStatisticsData psd, Npgsql.NpgsqlBinaryImporter writer) {

            // Values are matched to columns by position, so the write order must follow the column
            // list of the COPY.
            writer.Write(psd.Player.Nickname, NpgsqlDbType.Text);
            writer.Write((int)psd.Player.Room, NpgsqlDbType.Integer);
            writer.Write(ProtoHelper.SerializeToBytes(psd), NpgsqlDbType.Bytea);
            writer.Write(Database.PsdStatMapHelper.GetMapBytes(psd), NpgsqlDbType.Bytea);
            writer.Write(ProtoHelper.SerializeToBytes(psd.WinnningsSummary), NpgsqlDbType.Bytea);
            writer.Write(psd.WinnningsSummary.TotalHandsCount, NpgsqlDbType.Integer);
        }
    }
}
