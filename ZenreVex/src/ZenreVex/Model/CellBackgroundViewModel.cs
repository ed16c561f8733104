/*
 * Binds a CellBackground to the editor. SetModel and GetModel copy the colour string in and out.
 * Private handlers react to a colour picker: a selection sets Background, and any picker property
 * change raises Changed. When the picker popup closes, a new colour is recorded in both this view
 * model's recent-colour list and the configuration's LastSelectedBackgrounds, and the
 * configuration is saved.
 */
using System.Collections.ObjectModel;
using Common;
using ZenreVex.Common;
using ZenreVex.PopupHudEditor;

namespace ZenreVex.Model
{
    public partial class CellBackgroundViewModel : ViewModelBase<CellBackground>, IHasChangedEvent<CellBackgroundViewModel>
    {
        public override void SetModel(CellBackground model)
        {
            Background = model.Background;
            // The picker is only preselected with colours that are not already shown among the
            // recent ones.
            if(!LastSelectedColors.Contains(model.Background))
                ColorPicker.SelectedColor = model.Background;
        }

        public override CellBackground GetModel(CellBackground model)
        {
            model.Background = Background;
            return model;
        }

        private string _background;
        public string Background
        {
            get => _background;
            set
            {
                _background = value;
                RaisePropertyChanged();
            }
        }

        private ObservableCollection<string> _lastSelectedColors;
        public ObservableCollection<string> LastSelectedColors
        {
            get => _lastSelectedColors;
            set
            {
                _lastSelectedColors = value;
                RaisePropertyChanged();
            }
        }

        private ColorPickerViewModel _colorPicker;
        public ColorPickerViewModel ColorPicker
        {
            get => _colorPicker;
            set
            {
                _colorPicker = value;
                RaisePropertyChanged();
            }
        }

        private void HandleColorPickerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Every picker property change, whatever its name, is forwarded as a single Changed
            // notification.
            Changed?.Invoke(this);
        }

        private void HandleColorAdded(string color)
        {
            LastSelectedColors.Add(color);
        }

        private void HandleColorSelected(string selectedColor)
        {
            Background = selectedColor;
        }

        private void HandleColorPickerPopupClosed(ColorPickerViewModel sender)
        {
            var newColor = sender.SelectedColor;

            if (!LastSelectedColors.Contains(newColor))
            {
                // Inserts at index 1, which keeps the entry at index 0 in place, while the
                // configuration list receives the colour at index 0, so the two lists are offset
                // by one position.
                LastSelectedColors.Insert(1, newColor);

                ConfigPopupHudEditor.I.LastSelectedBackgrounds.Insert(0, newColor);
                // Caps the visible list at 6. A seventh colour drops the last entry there, and the
                // configuration list drops its last entry as well.
                if (LastSelectedColors.Count > 6)
                {
                    LastSelectedColors.RemoveAt(LastSelectedColors.Count - 1);
                    ConfigPopupHudEditor.I.LastSelectedBackgrounds.RemoveLast();
                }
                // Saving happens only when a colour was actually added; reselecting a known colour
                // writes nothing.
                ConfigPopupHudEditor.I.Save();
            }

        }

        public event System.Action<CellBackgroundViewModel> Changed;
    }
}
