/*
 * Presents one replayer list item for binding: formatted amount text, a colour for a win, a loss
 * or non-participation, and marked and selected state that notify bindings when they change. The
 * static constructor sets up the shared brushes and the marked-hands provider once, and dragging
 * an item hands out its underlying Hand.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using System.Windows.Media;

namespace ZenreVex.Replayer
{
    public partial class ReplayerHandListItemViewModel : ObservableObject, IDragSource
    {
        static Brush _greenBrush;
        static Brush _redBrush;
        static readonly IMarkedHandsProvider _markedHandsProvider;
        readonly ReplayerHandListItem _model;
        bool _isMarked;
        bool _isSelected;

        static ReplayerHandListItemViewModel()
        {
            _greenBrush = "#11bb73".ToBrush();
            _redBrush = "#e53e74".ToBrush();
            // Because the provider is resolved here, it must be registered in Workflow before this
            // type is first touched.
            _markedHandsProvider = Workflow.GetOrThrow<IMarkedHandsProvider>();
        }

        public static ReplayerHandListItemViewModel FromHand(Hand hand, string heroname)
        {
            return new ReplayerHandListItemViewModel(ReplayerHandListItem.Fromhand(hand, heroname), _markedHandsProvider.IsHandMarked(hand));
        }

        public ReplayerHandListItem Model => _model;

        public bool IsMarked
        {
            get { return _isMarked; }
            set
            {
                _isMarked = value;
                RaisePropertyChanged(nameof(IsMarked));
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// Shows the focused player's result when they put money in, and otherwise the final pot,
        /// formatted to two decimals. For example, a pot of 12.5 shows as "12.50" followed by the
        /// currency abbreviation.
        /// </summary>
        public string AmountText
        {
            get
            {
                double amount;
                if (_model.HeroDidVpip)
                {
                    amount = Model.HeroAmountWon.Rounded(2);
                }
                else
                {
                    amount = Model.FinalPot.Rounded(2);
                }

                return amount.ToString("F2") + Model.Hand.Currency.ToAbbreviation();
            }
        }

        public Brush Foreground
        {
            get
            {
                // A player who did not take part is shown in white, and a result of exactly zero
                // counts as a win and is shown in green.
                if (!_model.HeroDidVpip)
                    return Brushes.White;

                if (Model.HeroAmountWon >= 0)
                    return _greenBrush;
                else
                    return _redBrush;
            }
        }

        public object GetDragData()
        {
            return Model.Hand;
        }
    }
}
