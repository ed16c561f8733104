/*
 * Per-room settings saved with protobuf, plus a lookup of the preferred seat for a table size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Live;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.Config
{
    [ProtoContract]
    public class RoomOptions
    {
        [ProtoMember(1)] public Rooms Room;

        [ProtoMember(2)] public string HeroName;

        [ProtoMember(3)] public List<PreferedSeatOption> SeatOptions;

        [ProtoMember(4)] public int? CustomTimeZoneShiftHrs;

        [ProtoMember(5)] public string LiveHandsSavingDirectory;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetPreferedSeat(int tableSize)
        {
            // An exact TableSize match wins. Otherwise the option nearest by |TableSize -
            // tableSize| is used, so with options for 6 and 9 a table of 8 takes the 9 entry
            // (distance 1 against 2). SeatOptions must not be null.
            var options = SeatOptions.FirstOrDefault(x => x.TableSize == tableSize);
            if(options == null)
                options = SeatOptions.WithMinValue(x => Math.Abs(x.TableSize - tableSize));
            return options.PreferedSeat;
        }
    }
}
