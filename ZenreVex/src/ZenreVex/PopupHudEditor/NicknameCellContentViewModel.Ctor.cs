using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class NicknameCellContentViewModel
    {
        /// <summary>The player's nickname in a cell, cut to a chosen length: 0 ("none") or 3 to 20 characters.</summary>
        public NicknameCellContentViewModel(NicknameCellContent model, UndoRedoManager undoRedoManager, object parent, bool useUndo = true)
            : base(model, undoRedoManager, parent, useUndo)
        {
            // Range(3, 18) yields 3 through 20. The leading 0 means no limit, which the model
            // stores as null.
            AvailableLengths = new List<int> { 0 }.Concat(Enumerable.Range(3, 18)).ToList();
        }
    }
}
