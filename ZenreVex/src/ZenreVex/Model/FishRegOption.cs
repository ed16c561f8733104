using System;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// Which players of a game type are regs: enough hands, and vpip, pfr, limp and vpip - pfr in their ranges.
    /// The defaults are those of no limit cash.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class FishRegOption
    {
        [ProtoMember(1)]
        public Range LimpRange = new Range(0, 5);
        [ProtoMember(2)]
        public Range VpipRange = new Range(15, 30);
        [ProtoMember(3)]
        public Range PfrRange = new Range(10, 25);
        /// <summary>
        /// Checked against Vpip - Pfr. For example, vpip 24 and pfr 18 give 6, inside the default 0
        /// to 10.
        /// </summary>
        [ProtoMember(4)]
        public Range VpipPfrDifference = new Range(0, 10);
        /// <summary>
        /// Below this many hands nothing is known of a player, and he is not taken for a reg.
        /// </summary>
        [ProtoMember(5)]
        public int MinHandsCount = 20;
        /// <summary>
        /// A player is a reg only from this many hands on.
        /// </summary>
        [ProtoMember(6)]
        public int MinHandsCountToBeReg = 50;

        public bool IsReg(BaseStats baseStats)
        {
            // Both minimums must be met, so the larger decides. With 20 and 50, a player of 30
            // hands is not a reg.
            if (baseStats.Hands < MinHandsCount || baseStats.Hands < MinHandsCountToBeReg)
                return false;

            return VpipRange.Contains(baseStats.Vpip)
                   && PfrRange.Contains(baseStats.Pfr)
                   && LimpRange.Contains(baseStats.Limp)
                   && VpipPfrDifference.Contains(baseStats.Vpip - baseStats.Pfr);
        }
    }
}
