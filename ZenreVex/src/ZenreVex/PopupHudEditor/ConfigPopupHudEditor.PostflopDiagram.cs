using ProtoBuf;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class ConfigPopupHudEditor
    {
        /// <summary>
        /// The postflop diagram that the editor's "add postflop diagram" puts into a table: its options and the cells it
        /// spans (a row of four cells for the default horizontal diagram).
        /// </summary>
        [ProtoMember(10)]
        public PostflopDiagramDragInfo LastPostflopDiagramInfo = new PostflopDiagramDragInfo
        {
            Diagram = new PostflopDiagramCellContent { ShowPercents = false, ShowWeakHandsPercent = true },
            Columns = 4,
            Rows = 1
        };
    }
}
