namespace ConvertFrom2_0Lib.Old;

using System;
using ProtoBuf;

/// <summary>
/// A range of version 2.0: [Left, Right], where a Right of -1 (or double.MaxValue) stood for no upper bound.
/// </summary>
[Serializable, ProtoContract]
public class Range
{
    /// <summary>
    /// IsRequired makes protobuf-net write a bound of 0 as well.
    /// </summary>
    [ProtoMember(1, IsRequired = true)]
    public double Left;

    [ProtoMember(2, IsRequired = true)]
    public double Right;

    /// <summary>Any value: from 0 with no upper bound.</summary>
    public static Range Any => new Range(0, -1);

    /// <summary>
    /// protobuf-net and XmlSerializer need a constructor without parameters.
    /// </summary>
    public Range()
    {
    }

    public Range(double left, double right)
    {
        Left = left;
        Right = right;
    }
}
