using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class WinningsData
    {
        /// <summary>Empty winnings: in tournament chips, or in the currency given for cash games.</summary>
        public WinningsData(bool isTourney, Currencies currency)
        {
            Currency = currency;
            // Tournament winnings are always counted in chips, whatever currency is passed.
            AmountUnits = isTourney ? AmountUnits.Chip : currency.ToAmountUnits();
        }

        /// <summary>The winnings of one hand, cash amounts in the main currency.</summary>
        public WinningsData(ReportHandData reportHandData)
            : this(reportHandData.IsTourney, ConfigCurrencies.I.MainCurrency)
        {
            Add(reportHandData);
        }
    }
}
