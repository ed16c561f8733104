/*
 * Builds the view model of the operator between hand strength cards, offering every
 * HandStrengthOperators value as a choice before filling from the model.
 */
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    public partial class HandStrengthCardOperatorViewModel
    {
        public HandStrengthCardOperatorViewModel(HandStrengthCardOperator model, UndoRedoManager undoRedoManager, object parent)
            : base(model, false, parent)
        {
            this.undoRedoManager = undoRedoManager;
            AvailableOperators = EnumHelper.GetValues<HandStrengthOperators>().ToList();
            SetModel(model);
        }
    }
}
