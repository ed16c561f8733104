/*
 * Serves as the empty root of the protobuf-net type hierarchy for the model classes. Each
 * ProtoInclude pairs a tag number with a subtype, so data written through a ProtoObject reference
 * is read back as the correct derived type; MultiEntity adds a second level with its own tags.
 */
using System;
using ProtoBuf;

namespace ZenreVex.Common
{
    /// <summary>
    /// Tags here must stay stable for data already stored and must be unique among this class's
    /// includes.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [ProtoInclude(101, typeof(ZenreVex.Model.TextCellContent))]
    [ProtoInclude(102, typeof(ZenreVex.Model.StatsTable))]
    [ProtoInclude(103, typeof(ZenreVex.Model.StatPageItem))]
    [ProtoInclude(105, typeof(ZenreVex.Model.StatCellContent))]
    [ProtoInclude(106, typeof(ZenreVex.Model.NotesContainer))]
    [ProtoInclude(107, typeof(MultiEntity))]
    [ProtoInclude(108, typeof(ZenreVex.Model.HandsContainer))]
    [ProtoInclude(109, typeof(ZenreVex.Model.PreflopDiagramOptions))]
    [ProtoInclude(110, typeof(ZenreVex.Model.Popup))]
    [ProtoInclude(111, typeof(ZenreVex.Model.PostflopDiagramCellContent))]
    [ProtoInclude(112, typeof(ZenreVex.Model.HandStrengthCardCell))]
    [ProtoInclude(113, typeof(ZenreVex.Model.HandStrengthCardOperator))]
    [ProtoInclude(114, typeof(ZenreVex.Model.HandStrengthCard))]
    [ProtoInclude(115, typeof(ZenreVex.Model.NotesIconCellContent))]
    [ProtoInclude(116, typeof(ZenreVex.Model.BadgeCellContent))]
    [ProtoInclude(117, typeof(ZenreVex.Model.HandsCounterCellContent))]
    [ProtoInclude(118, typeof(ZenreVex.Model.SystemStatCellContent))]
    public class ProtoObject
    {
    }
}
