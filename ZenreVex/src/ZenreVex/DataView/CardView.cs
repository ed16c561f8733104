/*
 * Draws a playing card as a rounded rectangle filled with a per-suit background brush, with the
 * rank abbreviation centred in bold Tahoma. Width is CardWidth, or the configured hand-view card
 * width when CardWidth is almost zero; height is width times HeightToWidthRatio, set both at
 * initialization and whenever CardWidth changes.
 */
using System.Windows;
using System.Windows.Media;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class CardView : FrameworkElement
    {
        /// <summary>
        /// Static, so all card views share one brush cache.
        /// </summary>
        public static readonly BrushCache CardBrushCache = new BrushCache();
        public static double HeightToWidthRatio = 1.42; //height to width ratio
        public static readonly DependencyProperty CardProperty = DependencyProperty.Register("Card", typeof(Card), typeof(CardView), new PropertyMetadata());

        public Card Card
        {
            get => (Card) GetValue(CardProperty);
            set => SetValue(CardProperty, value);
        }

        public static readonly DependencyProperty CardWidthProperty = DependencyProperty.Register("CardWidth", typeof(double), typeof(CardView), new PropertyMetadata(default(double),
            (parent, o) =>
            {
                var view = (CardView) parent;
                // Example: CardWidth 0 falls back to ConfigHandView.I.CardsWidth, while CardWidth
                // 40 gives Width 40 and Height 56.8.
                view.Width = view.CardWidth.IsAlmostZero() ? ConfigHandView.I.CardsWidth : view.CardWidth;
                view.Height = view.Width * HeightToWidthRatio;
            }));

        public double CardWidth
        {
            get => (double) GetValue(CardWidthProperty);
            set => SetValue(CardWidthProperty, value);
        }

        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);
            Width = CardWidth.IsAlmostZero() ? ConfigHandView.I.CardsWidth : CardWidth;
            Height = Width * HeightToWidthRatio;
        }

        protected override void OnRender(DrawingContext dc)
        {
            // Corner radius 3 on both axes, with a null pen, so the card has no outline.
            dc.DrawGeometry(
                CardBrushCache.GetBrush(ConfigHandView.I.GetCardBackground(Card.Suit)),
                null,
                new RectangleGeometry(new Rect(0, 0, Width, Height), 3, 3)); //fill with background

            //rank
            var text = new FormattedText(Card.RankAbbreviation, System.Globalization.CultureInfo.InvariantCulture,
                FlowDirection.LeftToRight, FontProvider.TahomaTypefaceBold, Width, CardBrushCache.GetBrush(ConfigHandView.I.CardsAbbreviationForeground));
            // The font size passed above is the card width, so the rank scales with the card; half
            // the leftover space on each axis centres it.
            dc.DrawText(text, new Point((Width - text.Width) / 2, (Height - text.Height) / 2));
        }
    }
}
