/*
 * Stores the six Range bounds of a tournament player filter for protobuf-net, starts them at their
 * widest and tells whether they still are.
 */
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Database
{
    /// <summary>
    /// ProtoMember numbers identify fields in serialized data, so renumbering one makes previously
    /// saved filters read into the wrong field.
    /// </summary>
    [ProtoContract]
    public class PlayersTournametnsFilter
    {
        [ProtoMember(1)]
		public ZenreVex.Common.Range HandsRange;

		[ProtoMember(2)]
        public ZenreVex.Common.Range VpipRange;

        [ProtoMember(3)]
        public ZenreVex.Common.Range PfrRange;

        [ProtoMember(4)]
        public ZenreVex.Common.Range TournamentsCountRange;

        [ProtoMember(5)]
        public ZenreVex.Common.Range RoiRange;

        [ProtoMember(6)]
        public ZenreVex.Common.Range WonRange;

        /// <summary>The filter that lets every player through (IsDefault): any hands, vpip and pfr, tournaments, roi and winnings.</summary>
        public PlayersTournametnsFilter()
        {
            HandsRange = ZenreVex.Common.Range.ZeroToInf;
            VpipRange = ZenreVex.Common.Range.ZeroTo100;
            PfrRange = ZenreVex.Common.Range.ZeroTo100;
            TournamentsCountRange = ZenreVex.Common.Range.ZeroToInf;
            RoiRange = new ZenreVex.Common.Range(double.NegativeInfinity, double.PositiveInfinity);
            WonRange = new ZenreVex.Common.Range(double.NegativeInfinity, double.PositiveInfinity);
        }


		/// <summary>
		/// Checks the five non-tournament ranges first and only then TournamentsCountRange; the
		/// result is true only when all six match the constructor's values.
		/// </summary>
		public bool IsDefault()
		{
			if (HandsRange.IsZeroToInf && VpipRange.IsFrom0To100 && PfrRange.IsFrom0To100 && WonRange.IsInfToInf && RoiRange.IsInfToInf)
				return TournamentsCountRange.IsZeroToInf;
			return false;
		}
    }
}
