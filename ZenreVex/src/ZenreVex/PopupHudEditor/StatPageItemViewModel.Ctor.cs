using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatPageItemViewModel
    {
        /// <summary>An item of a stat page: its bounds, border and display options from the model, the view model of its content given.</summary>
        public StatPageItemViewModel(StatPageItem model, ViewModelBase content, UndoRedoManager undoRedoManager, object parent = null)
            : base(model, false, parent)
        {
            // SetModel builds bounds, options and border. Content is set last, and its setter
            // makes this item the content's parent.
            UndoRedoManager = undoRedoManager;
            IdInPage = model.IdInPage;
            SetModel(model);
            Content = content;
        }
    }
}
