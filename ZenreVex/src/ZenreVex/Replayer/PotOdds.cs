/*
 * Holds a pot-odds ratio as two doubles and turns it into a percentage share of the total.
 * ReduceFraction rescales the pair in place so that the numerator becomes 1.
 */
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
    public partial class PotOdds
    {
        #region Attributes

        private double numerator;
        private double denominator;

        #endregion

        #region Properties

        public double Numerator
        {
            get { return numerator; }
            set { numerator = value; }
        }

        public double Denominator
        {
            get { return denominator; }
            set { denominator = value; }
        }

        public double ValueInPercents
        {
            get
            {
                // Numerator's share of numerator plus denominator: 1 and 3 give 1 / (3 + 1) * 100
                // = 25.
                return numerator / (denominator + numerator) * 100.0;
            }
        }

        #endregion

        #region Methods

        #region Ctor

        /// <summary>
        /// Divides the denominator by the numerator and sets the numerator to 1, so 2:6 becomes
        /// 1:3; a zero numerator makes the denominator Infinity (NaN if both are zero).
        /// </summary>
        public PotOdds ReduceFraction()
        {
            denominator = denominator / numerator;
            numerator = 1;

            return this;
        }

        #endregion

        #endregion
    }
}
