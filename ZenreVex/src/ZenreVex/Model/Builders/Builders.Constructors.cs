namespace ZenreVex.Model.Builders
{
    public partial class HandStrengthCardBuilder
    {
        /// <summary>Starts an empty card, which the builder's calls fill.</summary>
        public HandStrengthCardBuilder()
        {
            // Builder calls write into this card, so it must exist before any of them.
            _card = new HandStrengthCard();
        }
    }

    public partial class HandStrengthCardCellBuilder
    {
        /// <summary>Starts an empty cell, which the builder's calls fill.</summary>
        public HandStrengthCardCellBuilder()
        {
            // Builder calls write into this cell, so it must exist before any of them.
            _cell = new HandStrengthCardCell();
        }
    }
}
