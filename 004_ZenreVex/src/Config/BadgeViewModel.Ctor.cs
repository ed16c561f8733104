using ZenreVex.Model;

namespace ZenreVex.Config
{
    public partial class BadgeViewModel
    {
        /// <summary>The badge's editor: the model's fields are shown (its background in the picker, made before the model is set),
        /// and a colour chosen in the picker becomes the badge's background.</summary>
        public BadgeViewModel(Badge model) : base(model)
        {
            BackgroundPicker.SelectedColorChanged += ChangeBackgroundExecute;
        }
    }
}
