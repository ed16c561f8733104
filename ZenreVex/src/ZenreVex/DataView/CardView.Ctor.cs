using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class CardView
    {
        /// <summary>A card drawn in the hand views' card width (unless one is set).</summary>
        public CardView()
        {
        }

        /// <summary>The card drawn in the hand views' card width (unless one is set).</summary>
        public CardView(Card card)
        {
            Card = card;
        }
    }
}
