using System;
using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>A serial key's subscription: whether it has one, whether and until when it is active, and the stakes it covers.</summary>
    [ProtoContract]
    public class SubscriptionInfo
    {
        /// <summary>
        /// An answer without this field reads as false, that is, inactive.
        /// </summary>
        [ProtoMember(1)]
        public bool IsActive { get; set; }

        [ProtoMember(2)]
        public DateTime DateEnds { get; set; }

        [ProtoMember(3)]
        public int NlCashMaxBb { get; set; }

        [ProtoMember(4)]
        public int LimCashMaxBb { get; set; }

        /// <summary>
        /// In cents and an int here, while TableTitleData.BuyinInCents is a nullable double.
        /// </summary>
        [ProtoMember(5)]
        public int MaxBuyinInCents { get; set; }

        [ProtoMember(6)]
        public bool IsBoundToNickname { get; set; }

        [ProtoMember(7)]
        public bool IsSymmetric { get; set; }

        [ProtoMember(8)]
        public bool IsRangeResearchEnabled { get; set; }

        /// <summary>The key holds no subscription at all.</summary>
        [ProtoMember(9)]
        public bool IsEmpty { get; set; }
    }
}
