/*
 * Holds one row of hand data for the tabbed hand views: its view props with the Hand, the net and
 * EV net amounts won, and the hero name. The setters only store values. The sorters in this
 * namespace read NetWon, EvNetWon and Hand.DatePlayed from these rows.
 */
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    public partial class HandInTabsData
    {
        private HandViewProps handViewProps;

        public HandViewProps HandViewProps
        {
            get
            {
                return handViewProps;
            }

            set
            {
                handViewProps = value;
            }
        }

        /// <summary>
        /// Reads through HandViewProps, so HandViewProps must be set before Hand is read, otherwise
        /// a NullReferenceException is thrown.
        /// </summary>
        public Hand Hand
        {
            get
            {
                return HandViewProps.Hand;
            }
        }
        /// <summary>
        /// NetWon and EvNetWon are compared directly by the net-won and EV-net-won sorters to order
        /// rows.
        /// </summary>
        private double netWon;
        private double evNetWon;
        private string heroname;

        public double NetWon
        {
            get
            {
                return netWon;
            }

            set
            {
                netWon = value;
            }
        }

        public double EvNetWon
        {
            get
            {
                return evNetWon;
            }

            set
            {
                evNetWon = value;
            }
        }

        public string Heroname
        {
            get
            {
                return heroname;
            }

            set
            {
                heroname = value;
            }
        }
    }
}
