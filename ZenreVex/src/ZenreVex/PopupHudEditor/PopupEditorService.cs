/*
 * Opens the popup editor in three ways. ShowEditor shows a modeless window over a
 * CustomPopupEditorViewModel. ShowEditorDialog shows that window modally, closes it when
 * DialogSuccess fires, and returns DialogResult. CreateEditorWindow builds a window on a plain
 * EditorViewModel with display options and the notes container turned off, and leaves showing it
 * to the caller.
 */
namespace ZenreVex.PopupHudEditor
{
    using Common;
    using System.Windows;

    public class PopupEditorService : IEditorService<Model.Popup>
    {
        public void ShowEditor(Model.Popup popup)
        {
            var lvWindow = new EditorWindow()
            {
                DataContext = new CustomPopupEditorViewModel(popup)
            };

            lvWindow.Show();
        }

        public Model.Popup ShowEditorDialog(Model.Popup popup)
        {
            var lvViewModel = new CustomPopupEditorViewModel(popup);
            var lvWindow = new EditorWindow()
            {
                DataContext = lvViewModel
            };
            // The handler has to be attached before ShowDialog, because ShowDialog blocks until
            // the window closes.
            lvViewModel.DialogSuccess += () =>
            {
                lvWindow.Close();
            };
            lvWindow.ShowDialog();
            // If the window was closed without OK, DialogResult was never set by ExecuteOkCommand
            // and still holds its earlier value.
            return lvViewModel.DialogResult;
        }

        /// <summary>
        /// Create editor window
        /// </summary>
        /// <param name="popup">Model popup popup</param>
        public Window CreateEditorWindow(Model.Popup popup)
        {
            EditorViewModel lvViewModel = null;

            lvViewModel = new EditorViewModel();
            // The root popup view model receives the editor view model as its parent and is
            // flagged as the root.
            lvViewModel.RootPopup = new PopupViewModel(popup, lvViewModel) { IsRootPopup = true };
            lvViewModel.AllowDisplayOptions = false;
            lvViewModel.AllowNotesContainer = false;

            return new EditorWindow()
            {
                DataContext = lvViewModel
            };
        }
    }
}
