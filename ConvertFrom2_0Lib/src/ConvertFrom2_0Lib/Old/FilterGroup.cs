namespace ConvertFrom2_0Lib.Old;

using ProtoBuf;

/// <summary>
/// A filter group of version 2.0 (Config\FilterGroups\*.fgroup, in protobuf through <see cref="ProtobufOldModel"/>).
/// </summary>
[ProtoContract]
public class FilterGroup
{
    [ProtoMember(1)]
    public int Id;

    [ProtoMember(2)]
    public string Name;

    [ProtoMember(3)]
    public bool IsBase;

    [ProtoMember(4)]
    public string Description;

    /// <summary>
    /// This is the Id of the Filter that the group shows.
    /// </summary>
    [ProtoMember(5)]
    public int FilterId;

    [ProtoMember(6)]
    public string Abbreviation;

    [ProtoMember(7)]
    public string Color;

    [ProtoMember(8)]
    public bool IsWeak;
}
