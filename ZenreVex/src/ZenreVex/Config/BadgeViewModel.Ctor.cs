using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    public partial class BadgeViewModel
    {
        /// <summary>The badge's editor: its background picker (a colour chosen there becomes the background), then
        /// the badge's image, expression, text, border, font and background.</summary>
        public BadgeViewModel(Badge model) : base(model, false)
        {
            // The picker must exist before SetModel, which writes its SelectedColor.
            BackgroundPicker = new ColorPickerViewModel(model.Background);
            BackgroundPicker.SelectedColorChanged += ChangeBackgroundExecute;
            SetModel(model);
        }
    }
}
