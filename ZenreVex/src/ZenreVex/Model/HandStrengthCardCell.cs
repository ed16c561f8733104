/*
 * Represents one leaf condition made of six 64-bit masks, one per street for hand values and one
 * per street for board textures. The masks are stored as raw ulong fields for protobuf and exposed
 * as enum-typed views by casting. Derived flags tell whether any board or hand-value mask is set.
 * LastStreet reports the latest street that has any non-zero mask.
 */
using ZenreVex.Common;
using ProtoBuf;
using System.Runtime.CompilerServices;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
    /// <summary>
    /// IgnoreListHandling makes protobuf-net serialize this type as a plain object, never as a
    /// list.
    /// </summary>
    [ProtoContract(IgnoreListHandling = true)]
    public class HandStrengthCardCell : ProtoObject
    {
        /// <summary>
        /// Only these raw fields are serialized, and the properties cast to and from the enums
        /// without checks, so any bit pattern round-trips.
        /// </summary>
        [ProtoMember(1)]
        private ulong _flopHandValueMask;
        [ProtoMember(2)]
        private ulong _turnHandValueMask;
        [ProtoMember(3)]
        private ulong _riverHandValueMask;
        [ProtoMember(4)]
        private ulong _flopBoardMask;
        [ProtoMember(5)]
        private ulong _turnBoardMask;
        [ProtoMember(6)]
        private ulong _riverBoardMask;

        public HandValues FlopHandValueMask
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (HandValues)_flopHandValueMask; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _flopHandValueMask = (ulong)value; }
        }

        public HandValues TurnHandValueMask
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (HandValues)_turnHandValueMask; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _turnHandValueMask = (ulong)value; }
        }

        public HandValues RiverHandValueMask
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (HandValues)_riverHandValueMask; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _riverHandValueMask = (ulong)value; }
        }

        public FlopBoard FlopBoardMask
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (FlopBoard)_flopBoardMask; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _flopBoardMask = (ulong)value; }
        }

        public TurnBoard TurnBoardMask
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (TurnBoard)_turnBoardMask; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _turnBoardMask = (ulong)value; }
        }

        public RiverBoard RiverBoardMask
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (RiverBoard)_riverBoardMask; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _riverBoardMask = (ulong)value; }
        }

        /// <summary>
        /// Any set board mask on any street means the cell needs the board to match.
        /// </summary>
        public bool RequiresBoardHit { [MethodImpl(MethodImplOptions.NoInlining)]get { return FlopBoardMask > 0 || TurnBoardMask > 0 || RiverBoardMask != 0; } }

        public bool RequiresKnowCards { [MethodImpl(MethodImplOptions.NoInlining)]get { return FlopHandValueMask > 0 || TurnHandValueMask > 0 || RiverHandValueMask != 0; } }

        /// <summary>
        /// A cell with every mask zero imposes no condition.
        /// </summary>
        public bool IsEmpty { [MethodImpl(MethodImplOptions.NoInlining)]get { return !RequiresBoardHit && !RequiresKnowCards; } }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Streets? LastStreet()
        {
            // Checks river first, so the latest street wins: with flop and river masks both set,
            // the result is River.
            if (RiverBoardMask != 0 || RiverHandValueMask != 0) return Streets.River;
            if (TurnBoardMask != 0 || TurnHandValueMask != 0) return Streets.Turn;
            if (FlopBoardMask != 0 || FlopHandValueMask != 0) return Streets.Flop;

            return null;
        }
    }
}
