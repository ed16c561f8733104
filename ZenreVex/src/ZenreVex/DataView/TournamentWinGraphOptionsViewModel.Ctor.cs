using System.Collections.Generic;
using Common;

namespace ZenreVex.DataView
{
    public partial class TournamentWinGraphOptionsViewModel
    {
        /// <summary>
        /// The options of the tournaments win graph: in big blinds or chips it is the graph of the hands' winnings,
        /// in a currency the graph of the tournaments' results; any change but the mode itself asks for the graph
        /// again (GraphOptionsChanged). createSummary: whether the graph shown with these options comes with its summary.
        /// </summary>
        public TournamentWinGraphOptionsViewModel(WinGraphOptions model, bool createSummary) : base(model)
        {
            CreateSummary = createSummary;
            // BigBlind and Chip switch the options to hand winnings mode; the currencies give
            // tournament results (see AmountUnits).
            PossibleAmountUnits = new List<AmountUnits>
            {
                AmountUnits.BigBlind, AmountUnits.Chip, AmountUnits.USD, AmountUnits.EUR, AmountUnits.GBP, AmountUnits.RMB
            };
            // GraphOptionsChanged is raised from here on; option values set before this line raise
            // nothing.
            PropertyChanged += OnPropertyChanged;
        }

        public bool CreateSummary { get; }
    }
}
