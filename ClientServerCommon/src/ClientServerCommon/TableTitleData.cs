using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>
    /// What a table's window title tells: the game, limits and stakes. Made by the client's title parsers, or by the
    /// server in answer to a TableTitleDataRequest (then TypeName names the client's parser for the room's titles).
    /// </summary>
    [ProtoContract]
    public class TableTitleData : ServerAnswerPacket
    {
        [ProtoMember(1)]
        public string TableTitle { get; set; }

        [ProtoMember(2)]
        public string TableName { get; set; }

        [ProtoMember(3)]
        public bool IsTourney { get; set; }

        [ProtoMember(4)]
        public bool IsZoom { get; set; }

        [ProtoMember(5)]
        public bool IsLimit { get; set; }

        [ProtoMember(6)]
        public bool IsPotLimit { get; set; }

        [ProtoMember(7)]
        public bool IsCap { get; set; }

        [ProtoMember(8)]
        public bool IsHoldem { get; set; }

        [ProtoMember(9)]
        public bool IsOmaha { get; set; }

        /// <summary>
        /// A double, so the stake can be fractional.
        /// </summary>
        [ProtoMember(10)]
        public double BBAmount { get; set; }

        /// <summary>
        /// Nullable, so no buy-in differs from a buy-in of 0. A null writes no field.
        /// </summary>
        [ProtoMember(11)]
        public double? BuyinInCents { get; set; }

        [ProtoMember(12)]
        public bool IsOutOfLicenseLimits { get; set; }

        /// <summary>
        /// Set only in the server's answer, where it names the client's parser for the room's
        /// titles.
        /// </summary>
        [ProtoMember(13)]
        public string TypeName { get; set; }
    }
}
