using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>The PokerMaster trial: whether it is active, days left and whether it allows manual mining.</summary>
    [ProtoContract]
    public class PokerMasterTrialInfo
    {
        [ProtoMember(1)]
        public bool IsActive { get; set; }

        /// <summary>
        /// A double, so part of a day counts.
        /// </summary>
        [ProtoMember(2)]
        public double DaysLeft { get; set; }

        [ProtoMember(3)]
        public bool IsManualMiningAllowed { get; set; }
    }
}
