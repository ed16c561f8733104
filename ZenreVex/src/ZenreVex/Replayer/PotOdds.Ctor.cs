namespace ZenreVex.Replayer
{
    public partial class PotOdds
    {
        /// <summary>The odds a call gets: the amount to call against the pot before it (numerator : denominator).</summary>
        public PotOdds(double numerator, double denominator)
        {
            // Both values are stored exactly as given, with no check.
            this.numerator = numerator;
            this.denominator = denominator;
        }
    }
}
