namespace ZenreVex.DataView
{
    using global::Common;

    public partial class ConfigHandPlot : IHasDefault<ConfigHandPlot>
    {
        /// <summary>
        /// Nothing saved yet: the stats and bet sizings shown (the two switches stored even when off), amounts in chips,
        /// nicknames and room shown. The font size is assumed; the hand plot's small font is two below it.
        /// </summary>
        public ConfigHandPlot Default()
        {
            // Unset switches are false. A font size of 12 gives a small size of 10 and a big size
            // of 14.
            return new ConfigHandPlot
            {
                ShowStats = true,
                ShowBetSizing = true,
                FontSize = 12
            };
        }
    }
}
