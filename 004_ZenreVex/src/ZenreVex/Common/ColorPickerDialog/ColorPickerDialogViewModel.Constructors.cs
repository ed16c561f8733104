using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;

namespace ZenreVex.Common
{
    public partial class ColorPickerDialogViewModel
    {
        /// <summary>The dialog with the named colours to choose from, the colours last chosen (ConfigColorPicker),
        /// its select command and its colour field (a colour picked there becomes SelectedColor).</summary>
        public ColorPickerDialogViewModel()
        {
            AvailableColors = typeof(Colors).GetProperties().Select(p => p.Name).ToList();
            LastColors = new ObservableCollection<string>(ConfigColorPicker.I.LastSelection);
            LoadCommands();
            CreateCanvas();
        }
    }
}
