/*
 * Keeps the eight Range bounds of a cash-game player filter as protobuf-net members and tells
 * whether all of them are at their widest.
 */
using System.Runtime.InteropServices;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Database
{
    [ProtoContract, StructLayout(LayoutKind.Sequential, Size = 8)]
    public class PlayersCashFilter
    {
        [ProtoMember(1)]
        public Range HandsRange;

        [ProtoMember(2)]
        public Range VpipRange;

        [ProtoMember(3)]
        public Range PfrRange;

        [ProtoMember(4)]
        public Range WonRange;

        [ProtoMember(5)]
        public Range WonEvRange;

        [ProtoMember(6)]
        public Range WinRateRange;

        [ProtoMember(7)]
        public Range EvWinRateRange;

        [ProtoMember(8)]
        public Range WonFromHeroRange;


        /// <summary>
        /// True only if HandsRange spans zero to infinity, VpipRange and PfrRange span 0 to 100,
        /// and the other five span negative to positive infinity.
        /// </summary>
        public bool IsDefault()
        {
            return HandsRange.IsZeroToInf&&VpipRange.IsFrom0To100&&PfrRange.IsFrom0To100 && WonRange.IsInfToInf && WonEvRange.IsInfToInf && WinRateRange.IsInfToInf && EvWinRateRange.IsInfToInf && WonFromHeroRange.IsInfToInf;
        }
    }
}
