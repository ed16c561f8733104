/*
 * Wraps a notes icon cell that has no editable settings: SetModel reads nothing and GetModel hands
 * back the given model unchanged.
 */
using System.Windows;

using Common;

using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class NotesIconCellContentViewModel : ViewModelBase<NotesIconCellContent>
    {
        public NotesIconCellContentViewModel(NotesIconCellContent model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
        }

        public override void SetModel(NotesIconCellContent model)
        {
        }

        public override NotesIconCellContent GetModel(NotesIconCellContent model)
        {
            return model;
        }
    }
}
