namespace ConvertFrom2_0Lib.Old;

using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.Poker;

/// <summary>
/// The bet sizings of version 2.0 (Config\betSizing.cg, and a filter's own): in protobuf, read through the default
/// model as well as through <see cref="ProtobufOldModel"/>.
/// </summary>
[ProtoContract]
public partial class ConfigBetSizing
{
    [ProtoMember(1)]
    public List<BetSizingOption> BetSizingOptions = new List<BetSizingOption>();

    [ProtoMember(2)]
    public bool DoNotCalculateBetSizingStats;
}

/// <summary>
/// A bet sizing of version 2.0. Its fields are numbered as the current BetSizingOption's, which the converter reads
/// from this one's protobuf bytes.
/// </summary>
[ProtoContract]
public class BetSizingOption
{
    [ProtoMember(1)]
    public int IdShort;

    [ProtoMember(2)]
    public string Description;

    [ProtoMember(3, IsRequired = true)]
    public ActionTypes ActionType;

    [ProtoMember(5, IsRequired = true)]
    public HandStage HandStage;

    [ProtoMember(6)]
    public Range AmountRange;

    [ProtoMember(7, IsRequired = true)]
    public bool ToPot;

    [ProtoMember(8)]
    public bool InBB;

    [ProtoMember(9)]
    public bool ToPrevAction;

    [ProtoMember(10)]
    public Range StacksizeToXRange;

    [ProtoMember(11)]
    public bool IsAllin;

    [ProtoMember(12)]
    public bool NotAllin;

    [ProtoMember(13)]
    public bool InM;
}
