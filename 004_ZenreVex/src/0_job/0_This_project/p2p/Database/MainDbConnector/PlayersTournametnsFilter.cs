using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Database
{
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


		public bool IsDefault()
		{
			if (HandsRange.IsZeroToInf && VpipRange.IsFrom0To100 && PfrRange.IsFrom0To100 && WonRange.IsInfToInf && RoiRange.IsInfToInf)
				return TournamentsCountRange.IsZeroToInf;
			return false;
		}
    }
}
