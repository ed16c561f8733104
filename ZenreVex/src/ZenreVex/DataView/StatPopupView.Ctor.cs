using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class StatPopupView
    {
        /// <summary>
        /// The details of a stat (of the filter given, or of the custom filter of a range research report) on the
        /// player's statistics, one part under another: titles in light grey, values in white, positive amounts in
        /// green and negative ones in red, section headers small and bold.
        /// </summary>
        public StatPopupView(int filterId, StatisticsViewData data, StatisticsViewContext context, Filter customFilter = null)
        {
            Data = data;
            Context = context;
            FilterId = filterId;
            // A custom filter takes the place of the one looked up by id, while FilterId still
            // keeps the id given.
            Filter = customFilter ?? filterId.GetEntity<Filter>();

            StatValueFontOptions = new FontOptions("#FFFFFFFF", 12);
            // #B3FFFFFF is white at about 70% opacity.
            StatTitleFontOptions = new FontOptions("#B3FFFFFF", 12);
            AmountWonPositiveFontOptions = new FontOptions("#FF11BB73", 12);
            AmountWonNegativeFontOptions = new FontOptions("#FFE53E74", 12);
            // #80FFFFFF is white at about 50% opacity, smaller and bold.
            HeaderFontOptions = new FontOptions("#80FFFFFF", 11) { IsBold = true };
        }
    }
}
