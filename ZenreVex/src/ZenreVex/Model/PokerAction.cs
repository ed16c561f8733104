/*
 * Declares a popup assignment contract, an id plus an assigned flag, and the preflop diagram size
 * choices.
 */
namespace ZenreVex.Model
{
    public interface IPopupAssignable
    {
        int AssignedPopupId { get; set; }
        bool IsPopupAssigned { get; set; }
    }

    [ProtoBuf.ProtoContract]
    public enum PreflopDiagramSizes
    {
        NoGridNoAbbreviations,
        GridNoAbbreviations,
        Abbreviations
    }
}
