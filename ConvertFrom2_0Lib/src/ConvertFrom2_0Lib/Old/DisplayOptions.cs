namespace ConvertFrom2_0Lib.Old;

using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.Poker;

/// <summary>
/// When an item or a cell of version 2.0 is shown: the ranges and positions of the hand and the player, the streets,
/// and the filters the hand must (or must not) hit; by default on every street. A range that was not set takes any value
/// ([0, -1]: -1 stands for no upper bound).
/// </summary>
[ProtoContract]
public class DisplayOptions
{
    /// <summary>
    /// Range.Any builds a new instance on each call, so no two fields share one Range.
    /// </summary>
    [ProtoMember(1)]
    public Range PlayersRange = Range.Any;

    [ProtoMember(2)]
    public Range BBRange = Range.Any;

    [ProtoMember(3)]
    public Range StacksizeInMRange = Range.Any;

    [ProtoMember(4)]
    public Range EffStacksizeInMRange = Range.Any;

    [ProtoMember(5)]
    public Range StacksizeInBBRange = Range.Any;

    [ProtoMember(6)]
    public Range EffStacksizeInBBRange = Range.Any;

    [ProtoMember(7)]
    public Range HandsRange = Range.Any;

    /// <summary>
    /// IsRequired makes protobuf-net write the position even when it holds the enum's zero value.
    /// </summary>
    [ProtoMember(8, IsRequired = true)]
    public Positions EstimatedPosition;

    [ProtoMember(9, IsRequired = true)]
    public Positions EstimatedPositionOfHero;

    [ProtoMember(10)]
    public bool InPositionToHero;

    [ProtoMember(11)]
    public bool OutOfPositionToHero;

    [ProtoMember(12)]
    public bool IsReg;

    [ProtoMember(13)]
    public bool IsFish;

    /// <summary>
    /// There is no initializer, so this stays null when the file holds no entries. The converter
    /// hands the list on as it is.
    /// </summary>
    [ProtoMember(14)]
    public List<int> FiltersToHit;

    /// <summary>
    /// IsRequired makes protobuf-net write a false as well. Otherwise a false would be left out of
    /// the file and read back as the initializer's true.
    /// </summary>
    [ProtoMember(15, IsRequired = true)]
    public bool ShowOnPreflop = true;

    [ProtoMember(16, IsRequired = true)]
    public bool ShowOnFlop = true;

    [ProtoMember(17, IsRequired = true)]
    public bool ShowOnTurn = true;

    [ProtoMember(18, IsRequired = true)]
    public bool ShowOnRiver = true;

    [ProtoMember(19)]
    public Range HerosStacksizeInBBRange = Range.Any;

    [ProtoMember(20)]
    public Range HerosStacksizeInMRange = Range.Any;

    [ProtoMember(21)]
    public bool IsInPositionToHeroPreflop;

    [ProtoMember(22)]
    public bool IsOutOfPositionToHeroPreflop;

    [ProtoMember(23)]
    public List<int> ExcludingFilters;

    [ProtoMember(24)]
    public Range PlayersLeftRange = Range.Any;

    [ProtoMember(25)]
    public bool IsZoom;

    [ProtoMember(26)]
    public bool IsPacific;

    [ProtoMember(27)]
    public Range Ante = Range.Any;

    [ProtoMember(28)]
    public Range EffStackVsHeroInBB = Range.Any;

    [ProtoMember(29)]
    public Range EffStackVsHeroInM = Range.Any;

    [ProtoMember(30)]
    public Range Chipsum = Range.Any;

    [ProtoMember(31)]
    public bool IsNotPacific;

    [ProtoMember(32)]
    public bool IsIncludingFiltersOR;

    [ProtoMember(33)]
    public bool IsExcludingFiltersOR;
}
