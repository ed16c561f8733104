/*
 * Holds a HandStrengthFilter and a HandStrengthCard in two public fields.
 */
namespace ZenreVex.Model.Builders
{
    public class HandStrengthFilterBuilder
    {
        public HandStrengthFilter _hs = null;
        public HandStrengthCard _card = null;
    }
}
