using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class PopupViewModel
    {
        /// <summary>
        /// A popup in the editor: its stat pages as tabs (adding, removing and pasting tabs have their own undo),
        /// background and tabs placement from the model.
        /// </summary>
        public PopupViewModel(Popup model, object parent)
            : base(model, false, parent)
        {
            TabsUndoRedoManager = new UndoRedoManager();
            // Must exist before SetModel, which sets its SelectedColor.
            backgroundColorPicker = new ColorPickerViewModel(model.Background);
            backgroundColorPicker.SelectedColorChanged += color => Background = color;
            AddCommands();
            SetModel(model);
            TabsPlacement = model.TabsPlacement;

            // Pages made by SetModel do not pass through InsertStatPage, so their selection
            // handlers are wired here.
            foreach (StatPageViewModel statPage in StatPages)
            {
                statPage.Selected += SetSelectedStatPage;
                statPage.Unselected += UnselectStatPage;
            }
        }
    }
}
