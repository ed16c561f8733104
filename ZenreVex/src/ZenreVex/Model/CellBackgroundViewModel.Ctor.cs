using System.Collections.ObjectModel;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.PopupHudEditor;

namespace ZenreVex.Model
{
    public partial class CellBackgroundViewModel
    {
        /// <summary>The colour "no background" that stays first in the list of last colours.</summary>
        private const string NoBackground = "Transparent";

        /// <summary>
        /// The background with its colour picker; the list of last colours holds "no background" and the editor's last
        /// backgrounds (ConfigPopupHudEditor), six at most.
        /// </summary>
        public CellBackgroundViewModel(CellBackground model) : base(model, false)
        {
            // "Transparent" is filtered out of the saved list so it appears only once, at the
            // front; with Take(5) the list holds six entries at most.
            LastSelectedColors = new ObservableCollection<string>(new[] { NoBackground }
                .Concat(ConfigPopupHudEditor.I.LastSelectedBackgrounds.Where(x => x != NoBackground).Take(5)));
            ColorPicker = new ColorPickerViewModel(model.Background);
            ColorPicker.PropertyChanged += HandleColorPickerPropertyChanged;
            ColorPicker.SelectedColorChanged += HandleColorSelected;
            ColorPicker.Closing += HandleColorPickerPopupClosed;
            // Runs last because SetModel reads LastSelectedColors and writes
            // ColorPicker.SelectedColor.
            SetModel(model);
        }
    }
}
