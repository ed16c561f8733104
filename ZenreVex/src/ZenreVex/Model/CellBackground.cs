/*
 * Holds a serialisable cell background colour string, supplies a default of "Transparent" and can
 * report whether the current value still equals that default.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.PopupHudEditor;
using ProtoBuf;

namespace ZenreVex.Model
{
    [ProtoContract]
    public class CellBackground : IHasDefault<CellBackground>, IHasIsDefault
    {
        [ProtoMember(1)]
        public string Background;

        /// <summary>
        /// Builds a fresh instance on every read, so a caller that changes the returned object
        /// cannot alter later defaults.
        /// </summary>
        public static CellBackground Default => new CellBackground(){Background = "Transparent"};
        CellBackground IHasDefault<CellBackground>.Default()
        {
            return Default;
        }

        public void CopyFrom(CellBackground other)
        {
            Background = other.Background;
        }

        public bool IsDefault()
        {
            // Compares with ordinary string equality, so "transparent" in lower case does not
            // count as default.
            return Default.Background == Background;
        }
    }
}
