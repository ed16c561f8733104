/*
 * Writes one tournament summary as a row of a binary PostgreSQL COPY: the serialized parse result,
 * the uploader, the tournament ID, the room and the summary text.
 */
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.ParseAndProcess.Entities;
using Npgsql;
using NpgsqlTypes;

namespace ZenreVex.Import
{
    public partial class SaveTournamentSummaryCopyIn : PgCopyIn<TournamentSummarySaveData>
    {
        private readonly int _uploaderNickname;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void WriteIntoStream(TournamentSummarySaveData data, NpgsqlBinaryImporter writer)
        {
            // Columns are positional, so this write order must match the target column order of
            // the COPY.
            writer.Write(ProtoHelper.SerializeToBytes(data.ParseData), NpgsqlDbType.Bytea);
            writer.Write(_uploaderNickname, NpgsqlDbType.Integer);
            writer.Write(data.ParseData.TournamentId, NpgsqlDbType.Bigint);
            writer.Write((short)data.ParseData.Room, NpgsqlDbType.Smallint);
            // Windows line endings are reduced to LF before storing.
            writer.Write(data.SummaryText.Replace("\r\n", "\n"), NpgsqlDbType.Text);
        }
    }
}
