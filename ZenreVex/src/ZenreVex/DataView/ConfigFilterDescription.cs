using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ProtoBuf;

namespace ZenreVex.DataView
{
    [System.Serializable]
    public partial class ConfigFilterDescription : SingleFileObject<ConfigFilterDescription>
    {
        private static ConfigFilterDescription _instance;

        public string Indent;

        public double LineGap;
        public double LineHeight;

        public FontOptions Header1;
        public FontOptions Header2;
        public FontOptions PlayersActionFont;
        public FontOptions VillainsActionFont;
        public FontOptions StreetFont;
        public FontOptions DetailsFont;
        public FontOptions FootnoteFont;
        public FontOptions FilterNameFont;
        public FontOptions OperatorsFont;
        public FontOptions TitleFont;
        public FontOptions DisplayOptionsFont;

        /// <summary>
        /// Each read builds a new view model around the current DetailsFont, so callers never share
        /// one wrapper.
        /// </summary>
        public static FontOptionsViewModel DetailsFontStatic => new FontOptionsViewModel(I.DetailsFont);
        public static FontOptionsViewModel OpearatorsFontStatic => new FontOptionsViewModel(I.OperatorsFont);

        /// <summary>
        /// The first read loads the settings from file; later reads return the same cached
        /// instance.
        /// </summary>
        public static ConfigFilterDescription I => _instance ?? (_instance = new ConfigFilterDescription().Load());
    }
}
