namespace ZenreVex.DataModel
{
    using System.Runtime.CompilerServices;

    /// <summary>
    ///     Class that holds information about number of hands and total profit
    /// </summary>
    public class ActionProfitHandCount
    {
        /// <summary>
        ///     Get average profit on this action
        /// </summary>
        public double ActionProfitAverage => this.TotalActionProfit / this.HandsCount;

        /// <summary>
        ///     Total action profit
        /// </summary>
        public double TotalActionProfit;

        /// <summary>
        ///     Number of hands
        /// </summary>
        public int HandsCount;

        /// <summary>
        ///     Increment hand count and add profit to total
        /// </summary>
        /// <param name="actionProfit">Action's profit for player</param>
        /// <returns>this</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ActionProfitHandCount Increment(double actionProfit)
        {
            // With no increments HandsCount is 0, so ActionProfitAverage computes 0.0 / 0 and
            // yields NaN rather than throwing.
            this.TotalActionProfit += actionProfit;
            this.HandsCount++;

            // Returns the same instance so a call can be chained or used directly as an
            // expression.
            return this;
        }
    }
}
