/*
 * Stat cell view model for filters. It exposes FilterId for IFilterContainer as a direct alias of
 * the inherited EntityId, so both names read and write one value.
 */
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Properties;

namespace ZenreVex.PopupHudEditor
{
    public class FilterCellContentViewModel : StatCellContentViewModel<Filter>, IFilterContainer
    {
        public FilterCellContentViewModel(StatCellContent<Filter> model, Common.UndoRedo.Zenmenia.UndoRedoManager undoRedoManager, object parent)
            : base(model, undoRedoManager, parent)
        {

        }

        public int FilterId
        {
            get { return EntityId; }
            set { EntityId = value; }
        }
    }
}
