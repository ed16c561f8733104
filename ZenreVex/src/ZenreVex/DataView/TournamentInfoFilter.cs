/*
 * Filters hands by the tournament they were played in, testing buy-in, starting stack in big
 * blinds, bounty, room, table size and entrant count. HitsAllHands reports whether every criterion
 * is neutral, Hits tests one TournamentInfo record, and Equals compares two filters field by
 * field.
 */
using System;
using ZenreVex.Common;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.DataView
{
    [ProtoContract]
    public partial class TournamentInfoFilter : IEquatable<TournamentInfoFilter>
    {
        [ProtoMember(1)]
        public Range BuyIn;

        [ProtoMember(2)]
        public Range InitialStacksizeInBb;

        [ProtoMember(3)]
        public bool HasBounty;

        [ProtoMember(4)]
        public Rooms? Room;

        [ProtoMember(5)]
        public Range TableSize;

        [ProtoMember(6)]
        public Range TotalPlayers;
        
        /// <summary>
        /// A criterion counts as neutral when its range overlaps the full span it is compared with,
        /// when no bounty is required and when Room is null. Table size is compared with 2 to 10
        /// seats rather than zero to infinity.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool HitsAllHands()
        {
            if (!BuyIn.Overlaps(Range.ZeroToInf)) 
                return false;

            if (!InitialStacksizeInBb.Overlaps(Range.ZeroToInf)
                || HasBounty || Room != null) 
                return false;

            if (!TableSize.Overlaps(new Range(2d, 10d))) 
                return false;

            return TotalPlayers.Overlaps(Range.ZeroToInf);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Hits(TournamentInfo info)
        {
            // When the buy-in is unknown, the tournament passes only if the BuyIn range overlaps
            // Range.ZeroToInf. A known buy-in is converted to double and must lie inside the
            // range.
            if (!(info.BuyIn == null
                    ? BuyIn.Overlaps(Range.ZeroToInf)
                    : BuyIn.Contains((double)info.BuyIn.Value)))
                return false;

            // An unknown starting stack is handled the same way. HasBounty only narrows the
            // result: when set, it requires a bounty tournament.
            if (!(info.InitialStacksizeInBb == null &&
                  InitialStacksizeInBb.Overlaps(Range.ZeroToInf) ||
                  info.InitialStacksizeInBb != null &&
                  InitialStacksizeInBb.Contains(info.InitialStacksizeInBb.Value)) || 
                HasBounty && !info.HasBounty)
                return false;

            // Room null accepts any room, and the tournament's table size must lie inside the
            // TableSize range.
            if (Room != null && info.Room != Room || !TableSize.Contains(info.TableSize))
                return false;

            return TotalPlayers.Contains(info.TotalPlayers);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Equals(TournamentInfoFilter other)
        {
            if (!BuyIn.Equals(other.BuyIn))
                return false;

            if (!InitialStacksizeInBb.Equals(other.InitialStacksizeInBb)
                || HasBounty != other.HasBounty)
                return false;

            if (Room != other.Room)
                return false;

            if (!TableSize.Equals(other.TableSize))
                return false;

            return TotalPlayers.Equals(other.TotalPlayers);
        }
    }
}
