/*
 * A protobuf-serializable set of hand ids (members numbered 1 to 5) tied to a filter id, which can
 * build the SQL query that selects those hands' histories.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    [ProtoContract]
    public class HandsSet
    {
        /// <summary>
        ///     Hands set unique identifier
        /// </summary>
        [ProtoMember(1)]
        public int Id;
        /// <summary>
        ///     Hands set name
        /// </summary>
        [ProtoMember(2)]
        public string Name;
        [ProtoMember(3)]
        public int FilterId;
        [ProtoMember(4)]
        public List<int> HandsIds;
        /// <summary>
        ///     Progress of set updating in progress bar (load from DB, filter hands)
        /// </summary>
        [ProtoMember(5)]
        public string ProgressDescription;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return Name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetHandsQuery()
        {
            // Assumes HandsIds is non-null; ids [5, 9] give "... WHERE hh_id in (5,9)".
            var query = new System.Text.StringBuilder("SELECT hh_id, room_id, hh FROM handhistory WHERE hh_id in (");
            for (int i = 0; i < HandsIds.Count; i++)
            {
                // A comma follows every id except the last one.
                query.Append(HandsIds[i] + (i == HandsIds.Count - 1 ? "" : ","));
            }
            // An empty list becomes "in (NULL)", which keeps the SQL valid and matches no rows.
            query.Append(HandsIds.Count == 0 ? "NULL)" : ")");
            return query.ToString();
        }
    }
}
