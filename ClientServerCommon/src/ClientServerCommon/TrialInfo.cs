using System;
using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>A machine's trial: whether it is active, when it ends and the days left.</summary>
    [ProtoContract]
    public class TrialInfo
    {
        [ProtoMember(1)]
        public bool IsActive { get; set; }

        /// <summary>
        /// Both this and DaysLeft come from the server; nothing here keeps them consistent.
        /// </summary>
        [ProtoMember(2)]
        public DateTime DateEnds { get; set; }

        [ProtoMember(3)]
        public double DaysLeft { get; set; }
    }
}
