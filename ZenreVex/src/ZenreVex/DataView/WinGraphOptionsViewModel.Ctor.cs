using System.Collections.Generic;
using Common;

namespace ZenreVex.DataView
{
    public partial class WinGraphOptionsViewModel
    {
        /// <summary>
        /// The lines and units of a win graph: a tournaments graph is in big blinds or chips, a cash graph in big
        /// blinds or a currency.
        /// </summary>
        public WinGraphOptionsViewModel(WinGraphOptions model, bool isTourneyGraphOptions, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
            // The base constructor runs before these assignments, so anything it does with the
            // model sees them unset. Chips are offered only for tournaments and currencies only
            // for cash.
            this.isTourneyGraphOptions = isTourneyGraphOptions;
            PossibleAmountUnits = isTourneyGraphOptions
                ? new List<AmountUnits> { AmountUnits.BigBlind, AmountUnits.Chip }
                : new List<AmountUnits> { AmountUnits.BigBlind, AmountUnits.USD, AmountUnits.EUR, AmountUnits.GBP, AmountUnits.RMB };
        }
    }
}
