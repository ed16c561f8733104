using Common;

namespace ZenreVex.Common
{
    public partial class ColorPickerViewModel
    {
        /// <summary>The picker with its dialog: the dialog's colour becomes the picker's (then SelectedColorChanged
        /// is raised), its closing closes the picker, CloseCommand folds the popup.</summary>
        public ColorPickerViewModel()
        {
            // The dialog is made first because the handlers below subscribe to it.
            ColorPickerDialog = new ColorPickerDialogViewModel();
            // Both dialog events reach the same handler, and every SelectedColor set raises both.
            ColorPickerDialog.SelectedColorChanged += ColorPickerDialog_PropertyChanged;
            ColorPickerDialog.PropertyChanged += ColorPickerDialog_PropertyChanged;
            ColorPickerDialog.Closing += ColorPickerDialog_Closing;
            CloseCommand = new RelayCommand(Close);
        }
    }
}
