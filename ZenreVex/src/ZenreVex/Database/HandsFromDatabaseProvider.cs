/*
 * Turns hand ids into Hand objects read from the handhistory table, either as a lazy sequence or
 * one hand at a time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Poker;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using Npgsql;

namespace ZenreVex.Database
{
    public static class HandsFromDatabaseProvider {
        [MethodImpl(MethodImplOptions.NoInlining)]
		public static IEnumerable<Hand> ToHandsFromDatabase(this IEnumerable<int> handIds, bool processed = true,
            bool excludeHandsWithError = true)
        {
            // Null or empty input returns an empty list without creating an enumerator or a
            // connection.
            if(handIds == null || !handIds.Any()) return new List<Hand>();
            return new HandsFromDatabaseSequentialEnumerator(handIds).ToRepeatableIEnumerable().NotNull();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		public static Hand GetHand(int idInDatabase)
        {
            // FirstOrDefault gives null when no row has this id.
            return $"select hh_id, room_id,hh from handhistory WHERE hh_id = {idInDatabase}"
                .ExecuteQuery(dr=> Hand.FromDatabaseHh(dr[0].ToInt(), (Rooms)dr[1].ToInt(), dr[2].ToString())).FirstOrDefault();
        }
    }
}
