/*
 * Protobuf-serialized summary of a built range report, holding counters, the build time and, when
 * the data was stored as large objects, their ids.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using ProtoBuf;

namespace ZenreVex.RangeResearch
{
    [ProtoContract]
    public partial class RangeReportResultHeader
    {
        [ProtoMember(1)] [CanBeNull] public RangeReport Report;

        [ProtoMember(2)] public int PlayersProcessed;

        [ProtoMember(3)] public int PlayersFound;

        [ProtoMember(4)] public int PlayersLoaded;

        [ProtoMember(5)] public bool IsSavedAsLargeObjects;
        [ProtoMember(6)] [CanBeNull] public List<uint> LargeObjectIds;
        [ProtoMember(7)] public int HandsProcessed;
        [ProtoMember(8)] public DateTime DateBuilt;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearData()
        {
            // Resets the counters and large-object state but leaves Report and DateBuilt
            // untouched. LargeObjectIds becomes an empty list, not null.
            PlayersFound = 0;
            PlayersLoaded = 0;
            PlayersProcessed = 0;
            HandsProcessed = 0;
            IsSavedAsLargeObjects = false;
            LargeObjectIds = new List<uint>();
        }
    }
}
