/*
 * Holds a hand-strength expression and its named cells, and reports whether any cell needs known
 * cards. That answer is computed on the first read and cached.
 */
using ZenreVex.Model;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex
{
  public class HandStrengthProxy
  {
    public string Exression;
    public bool IsSingleCellExpression;
    public Dictionary<string,HandStrengthCardCell> Cells = new Dictionary<string, HandStrengthCardCell>();
    bool? requiresKnowCards;

    // Properties
    public bool RequiresKnowCards
    {
      get
      {
        if (!requiresKnowCards.HasValue)
        {
          // Never recomputed, so cells added after the first read do not change the result.
          requiresKnowCards = Cells.Values.Any(x => x.RequiresKnowCards);
        }
        return requiresKnowCards.Value;
      }
    }
  }
}
