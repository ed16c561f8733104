namespace ZenreVex.DataModel
{
    using System.Collections.Generic;

    /// <summary>
    ///     Wrapper object to store profit data
    /// </summary>
    public class ActionProfitData
    {
        /// <summary>
        ///     Action profit
        /// </summary>
        public double ActionProfit;

        /// <summary>
        ///     Dispersion
        /// </summary>
        public double Dispersion;

        /// <summary>
        ///     Each hand profit. Used for balance chart
        /// </summary>
        public List<double> ProfitByHands;
    }
}
