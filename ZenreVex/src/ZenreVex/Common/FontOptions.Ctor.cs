namespace ZenreVex.Common
{
    public partial class FontOptions
    {
        /// <summary>
        /// Leaves every member at its default: size zero, no foreground, not bold, not underlined.
        /// </summary>
        public FontOptions()
        {
        }

        /// <summary>A font of the given color (a name or #rgb text) and size.</summary>
        public FontOptions(string foreground, double fontSize)
        {
            Foreground = foreground;
            FontSize = fontSize;
        }
    }
}
