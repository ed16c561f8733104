/*
 * Maps the four currency units to their symbols, and reports whether a unit is one of those four
 * currencies.
 */
namespace ZenreVex.DataView
{
    public static class AmountUnitsExtenstions
    {
        #region Methods

        public static string ToAbbreviation(this AmountUnits units)
        {
            if (units == AmountUnits.USD) return "$";
            if (units == AmountUnits.EUR) return "€";
            if (units == AmountUnits.GBP) return "£";
            if (units == AmountUnits.RMB) return "¥";
            // Units that are not currencies have no symbol, so callers get null.
            return null;
        }

        public static bool IsCurrency(this AmountUnits units)
        {
            return units == AmountUnits.USD || units == AmountUnits.EUR ||
                   units == AmountUnits.GBP || units == AmountUnits.RMB;
        }

        #endregion
    }
}
