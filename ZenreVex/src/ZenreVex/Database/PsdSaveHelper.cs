/*
 * Replaces a player's stored statistics by deleting any player_pdi row for the nickname and room
 * and inserting a new one in the same command text, so each nickname and room pair keeps a single
 * row. The nickname and the two serialized byte blobs are sent as typed parameters, and the room
 * id and total hands count fill the numbered placeholders.
 */
using System;
using Common;
using ZenreVex.DataModel;
using Npgsql;

namespace ZenreVex.Database
{
    public class PsdSaveHelper
    {
        /// <summary>
        /// A null nickname is sent as DBNull, so it does not become an empty string.
        /// </summary>
        public static void OverridePsdData(PlayerStatisticsData psd)
        {
            @"
DELETE FROM 
    player_pdi 
WHERE 
    nickname = :nickname AND
    room_id={0};

INSERT INTO player_pdi (nickname, room_id, pdi, winnings_summary, hands_count) 
VALUES (:nickname,{1}, :pdi, :winnings_summary, {2}); 
".F((int)psd.Player.Room, (int)psd.Player.Room, psd.WinnningsSummary.TotalHandsCount).ExecuteNonQuery(new NpgsqlParameter("nickname", NpgsqlTypes.NpgsqlDbType.Text)
                {
                    Value = (object)psd.Player.Nickname ?? DBNull.Value
                },
                new NpgsqlParameter("pdi", NpgsqlTypes.NpgsqlDbType.Bytea)
                {
                    Value = psd.SerializeToBytes()
                },
                new NpgsqlParameter("winnings_summary", NpgsqlTypes.NpgsqlDbType.Bytea)
                {
                    Value = psd.WinnningsSummary.SerializeToBytes()
                });
        }
    }
}
