/*
 * Holds one parsed player action (who acted, amount, flags, action type and street) and renders it
 * as short text.
 */
using System;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    public class ActionParsedData
    {
        public string Nickname { get; set; }
        public Double? Amount { get; set; }
        public Boolean? IsAllin { get; set; }
        public ActionTypes? Type { get; set; }
        public Streets Street { get; set; }
        public Boolean? IsCapped { get; set; }

        public override String ToString()
        {
            // An unset Type prints "null". A non-all-in action passes null for the third slot,
            // which String.Format renders as empty, leaving two spaces before the street.
            return String.Format("{0} {1} {2} {3}", Nickname, Type.HasValue ? Type.Value.ToShortAbr() : "null", (IsAllin.HasValue && IsAllin.Value == true) ? "AI" : null, Street.ToLongAbbr());
        }
    }
}
