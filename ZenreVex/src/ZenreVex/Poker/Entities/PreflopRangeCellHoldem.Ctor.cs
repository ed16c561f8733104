using System.Collections.Generic;
using ZenreVex.DataView;

namespace ZenreVex.Poker.Entities
{
    public partial class PreflopRangeCellHoldem
    {
        /// <summary>
        /// A cell of the 13x13 preflop matrix (row * 13 + column, aces first): pairs on the diagonal, suited hands
        /// above it, offsuit below; Weight is the number of combos, PossibleHands the combos ("AsKs", ...).
        /// </summary>
        public PreflopRangeCellHoldem(byte cellNmb)
        {
            _cellNmb = cellNmb;
            _row = PreflopDiagramHelper.GetRow(cellNmb);
            _col = PreflopDiagramHelper.GetColumn(cellNmb);
            _pair = _row == _col;
            _suit = _row < _col;
            _offsuit = _row > _col;
            _value = PreflopDiagramHelper.GetCellWeight(cellNmb);

            // The first two characters of abbr are the high and low rank. Each hand string puts
            // the high rank first.
            string abbr = PreflopDiagramHelper.ToPreflopCellAbbr(cellNmb);
            char high = abbr[0];
            char low = abbr[1];
            var suits = PreflopDiagramHelper.Suits;

            _possibleHands = new List<string>();
            for (int i = 0; i < suits.Count; i++)
            {
                for (int j = 0; j < suits.Count; j++)
                {
                    // Pairs take i < j so each suit pair is listed once. Suited hands need the
                    // same suit, and offsuit hands take any two different suits in both orders.
                    // With four suits this gives 6, 4 and 12 hands.
                    bool fits = _pair ? i < j : _suit ? i == j : i != j;
                    if (fits)
                        _possibleHands.Add($"{high}{suits[i]}{low}{suits[j]}");
                }
            }
        }
    }
}
