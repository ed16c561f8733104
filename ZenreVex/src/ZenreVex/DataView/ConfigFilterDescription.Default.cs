using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public partial class ConfigFilterDescription : IHasDefault<ConfigFilterDescription>
    {
        /// <summary>
        /// The filters' descriptions (nothing of it is saved): light text on the dark windows, the player's actions green,
        /// the villains' red, details and footnotes grey, headers and names bold. The colours and sizes are assumed; the
        /// descriptions' fonts need sizes above zero, their line height is the font's own (NaN).
        /// </summary>
        public ConfigFilterDescription Default()
        {
            // Every font is given here, so a default description has no null font for a renderer
            // to meet. Indent is four spaces.
            return new ConfigFilterDescription
            {
                Indent = "    ",
                LineGap = 2,
                LineHeight = double.NaN,
                Header1 = new FontOptions("#FFFFFFFF", 14) { IsBold = true },
                Header2 = new FontOptions("#FFFFFFFF", 12) { IsBold = true },
                PlayersActionFont = new FontOptions("#FF81C784", 12),
                VillainsActionFont = new FontOptions("#FFE57373", 12),
                StreetFont = new FontOptions("#FFFFFFFF", 12) { IsBold = true },
                DetailsFont = new FontOptions("#FFB0B0B0", 11),
                FootnoteFont = new FontOptions("#FF909090", 10),
                FilterNameFont = new FontOptions("#FFFFFFFF", 13) { IsBold = true },
                OperatorsFont = new FontOptions("#FF90CAF9", 12) { IsBold = true },
                TitleFont = new FontOptions("#FFFFFFFF", 14) { IsBold = true },
                DisplayOptionsFont = new FontOptions("#FFB0B0B0", 11)
            };
        }
    }
}
