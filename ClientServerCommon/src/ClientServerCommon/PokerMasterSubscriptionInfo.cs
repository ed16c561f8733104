using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>The PokerMaster subscription: whether it is active, its kind, days left and what it allows.</summary>
    [ProtoContract]
    public class PokerMasterSubscriptionInfo
    {
        /// <summary>
        /// protobuf leaves default values unwritten, so false or 0 reads the same as an absent
        /// field.
        /// </summary>
        [ProtoMember(1)]
        public bool IsActive { get; set; }

        [ProtoMember(2)]
        public bool IsHyper { get; set; }

        /// <summary>
        /// A double, so part of a day counts.
        /// </summary>
        [ProtoMember(3)]
        public double DaysLeft { get; set; }

        [ProtoMember(4)]
        public int NlCashMaxBb { get; set; }

        [ProtoMember(5)]
        public bool IsManualMiningEnabled { get; set; }

        [ProtoMember(6)]
        public bool IsDynamicsEnabled { get; set; }
    }
}
