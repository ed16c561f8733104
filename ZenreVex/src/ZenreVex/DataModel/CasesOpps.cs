using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// How many times a stat's case was hit out of its opportunities
    /// </summary>
    [ProtoContract]
    public struct CasesOpps
    {
        /// <summary>
        /// A value type: reading it out of a field yields a copy. Increment it through the owning
        /// field, as CasesOppsNextData.AddData does.
        /// </summary>
        [ProtoMember(1)]
        public int Cases;

        [ProtoMember(2)]
        public int Opps;
    }
}
