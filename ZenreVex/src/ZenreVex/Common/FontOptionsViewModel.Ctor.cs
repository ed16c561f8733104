namespace ZenreVex.Common
{
    public partial class FontOptionsViewModel
    {
        /// <summary>Fills the view model from the font options; each change of a property then raises Changed.</summary>
        public FontOptionsViewModel(FontOptions model) : base(model)
        {
            // Hooked only after the base constructor has run, so properties set there raise no
            // Changed.
            PropertyChanged += OnPropertyChanged;
        }
    }
}
