using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;

namespace ZenreVex.Common
{
    public partial class ColorPickerDialogViewModel
    {
        /// <summary>The dialog with the named colours to choose from, the colours last chosen (ConfigColorPicker),
        /// its select command and its colour field (a colour picked there becomes SelectedColor). The field is a control:
        /// a view model made off the UI thread (the settings' pages are) gets it made on the UI thread.</summary>
        public ColorPickerDialogViewModel()
        {
            // The name of every public static property of Colors, such as Red, becomes a choice.
            AvailableColors = typeof(Colors).GetProperties().Select(p => p.Name).ToList();
            // This is a copy, so colours added later through AddToLastSelection do not appear in
            // this dialog's list.
            LastColors = new ObservableCollection<string>(ConfigColorPicker.I.LastSelection);
            LoadCommands();
            DispatcherHelper.InvokeIfNotSTA(CreateCanvas);
        }
    }
}
