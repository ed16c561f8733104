/*
 * Describes a player filter as five ranges over base stats, with VPIP, PFR, their difference, limp
 * and hand count, all stored with protobuf field numbers 1 to 5. A range can be matched against a
 * player's stats while ignoring the hand count. It can also be asked whether it is still at the
 * default that lets every player through.
 */
using System;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ProtoBuf;

namespace ZenreVex.RangeResearch;

[ProtoContract]
public partial class BaseStatsRange : IHasIsDefault
{
    [ProtoMember(1)]
    public Common.Range VpipRange;

    [ProtoMember(2)]
    public Common.Range PfrRange;

    [ProtoMember(3)]
    public Common.Range VpipPfrDifference;

    [ProtoMember(4)]
    public Common.Range LimpRange;

    [ProtoMember(5)]
    public Common.Range HandsRange;

    /// <summary>
    /// A player with VPIP 25 and PFR 18 must fit each range, and the gap of 7 must fit
    /// VpipPfrDifference. HandsRange is never consulted.
    /// </summary>
    public bool HitsExceptHandsRange(BaseStats stats)
    {
        if (stats == null) throw new ArgumentNullException(nameof(stats));

        if (!VpipRange.Contains(stats.Vpip)
            || !PfrRange.Contains(stats.Pfr)
            || !VpipPfrDifference.Contains(stats.Vpip - stats.Pfr)
            || !LimpRange.Contains(stats.Limp)) return false;

        return true;
    }

    /// <summary>
    /// Default means each percentage range still covers the whole 0–100 span and HandsRange spans
    /// zero to infinity.
    /// </summary>
    public bool IsDefault()
        => VpipRange.Contains(Common.Range.ZeroTo100Instance)
           && PfrRange.Contains(Common.Range.ZeroTo100Instance)
           && LimpRange.Contains(Common.Range.ZeroTo100Instance)
           && VpipPfrDifference.Contains(Common.Range.ZeroTo100Instance) && HandsRange.IsZeroToInf;
}
