/*
 * Backs a settings screen for the hand view: it loads a ConfigHandView's colors, font and card
 * sizes and layout flags into notifying properties, writes them back into a model, and keeps a
 * live preview hand in step. SetModel fills the properties and wraps every stored color string in
 * a ColorPickerViewModel; GetModel(model) copies the values back. Any property change other than
 * Hand, and any color picked inside one of the pickers, runs FillHandViewWith. That method parses
 * a fixed sample hand history on a worker task, then builds a new HandView configured with the
 * current settings. Hand itself is excluded from that trigger, so the rebuild does not feed
 * itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Config
{
    public class ConfigHandViewViewModel : ConfigViewModelBase<ConfigHandView>
    {
        /// <summary>
        /// The PropertyChanged handler is attached only after the base constructor has run, so
        /// property sets made during base construction do not start preview rebuilds. The explicit
        /// FillHandViewWith call afterwards builds the first preview once. setModel and parent are
        /// passed straight to the base class.
        /// </summary>
        public ConfigHandViewViewModel(ConfigHandView model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
            PropertyChanged += ViewModel_PropertyChanged;
            FillHandViewWith();
        }

        private List<double> availableFontSizes;
        private List<double> availableCardSizes;

        private ColorPickerViewModel backgroundColor;
        private ColorPickerViewModel potColor;
        private ColorPickerViewModel infoColor;
        private ColorPickerViewModel groupColor;
        private ColorPickerViewModel heartsColor;
        private ColorPickerViewModel spadesColor;
        private ColorPickerViewModel diamondsColor;
        private ColorPickerViewModel clubsColor;
        /// <summary>
        /// The two action font sizes start at 1, while every other size starts at 0; SetModel
        /// overwrites all of them from the model.
        /// </summary>
        private double actionFontSize = 1;
        private double herosActionFontSize = 1;
        private double potFontSize;
        private double groupFontSize;
        private double infoFontSize;
        private double stacksizeFontSize;
        private double cardsSize;

        private bool isAmountInBB;
        private bool isAmountInChips;
        private bool doNotShowAmount;
        private bool isAllActionsInARow;
        private bool isActionsInRoundPerRow;
        private bool isEveryActionInANewRow;
        private bool isHerosActionBold;

        /// <summary>
        /// Pot placement uses three flags: above and under are stored in the model, and
        /// to-the-right is derived in SetModel as neither of the two. IsPotInScopes is a separate
        /// stored flag, not one of the placements.
        /// </summary>
        private bool isPotAboveBoardCards;
        private bool isPotUnderBoardCards;
        private bool isPotToTheRightOfBoardCards;
        private bool isPotInScopes;

        /// <summary>
        /// Group placement mirrors the pot: above and below come from the model, and on-the-left is
        /// derived in SetModel as neither of them.
        /// </summary>
        private bool isGroupdOnTheLeftOfCards;
        private bool isGroupAboveCards;
        private bool isGroupBelowCards;
        private bool showEffStacksize;
        private string actionSeprator;
        private ColorPickerViewModel cardsAbbreviationColor;
        private bool showBlindsLevelBeforeCards;
        private bool showAnte;
        /// <summary>
        /// Preview hand built by FillHandViewWith; each rebuild replaces it with a new HandView
        /// rather than changing the existing one.
        /// </summary>
        private HandView hand;
        private bool autoReplay;

        /// <summary>
        /// Keyed by table position. SetModel creates all eleven entries, and GetModel(model) reads
        /// each key through the indexer, so a dictionary assigned without one of them makes
        /// GetModel throw.
        /// </summary>
        private Dictionary<Positions, ColorPickerViewModel> positionsColors;

        /// <summary>
        /// These two setters raise no change notification, so assigning a new list never starts a
        /// preview rebuild.
        /// </summary>
        public List<double> AvailableFontSizes
        {
            get { return availableFontSizes; }
            set { availableFontSizes = value; }
        }

        public List<double> AvailableCardSizes
        {
            get { return availableCardSizes; }
            set { availableCardSizes = value; }
        }

        /// <summary>
        /// Each color property holds a picker rather than a color string. Replacing the picker
        /// raises PropertyChanged and so rebuilds the preview. Choosing a new color inside the
        /// picker leaves this property unchanged; that change is caught instead by the
        /// SelectedColorChanged handler attached in CreateColorPickerViewModel.
        /// </summary>
        public ColorPickerViewModel BackgroundColor
        {
            get { return this.backgroundColor; }
            set
            {
                this.backgroundColor = value;
                this.RaisePropertyChanged("BackgroundColor");
            }
        }

        public ColorPickerViewModel PotColor
        {
            get { return this.potColor; }
            set
            {
                this.potColor = value;
                this.RaisePropertyChanged("PotColor");
            }
        }

        public ColorPickerViewModel InfoColor
        {
            get { return this.infoColor; }
            set
            {
                this.infoColor = value;
                this.RaisePropertyChanged("InfoColor");
            }
        }

        public ColorPickerViewModel GroupColor
        {
            get { return this.groupColor; }
            set
            {
                this.groupColor = value;
                this.RaisePropertyChanged("GroupColor");
            }
        }

        public ColorPickerViewModel HeartsColor
        {
            get { return this.heartsColor; }
            set
            {
                this.heartsColor = value;
                this.RaisePropertyChanged("HeartsColor");
            }
        }

        public ColorPickerViewModel SpadesColor
        {
            get { return this.spadesColor; }
            set
            {
                this.spadesColor = value;
                this.RaisePropertyChanged("SpadesColor");
            }
        }

        public ColorPickerViewModel DiamondsColor
        {
            get { return this.diamondsColor; }
            set
            {
                this.diamondsColor = value;
                this.RaisePropertyChanged("DiamondsColor");
            }
        }

        public ColorPickerViewModel ClubsColor
        {
            get { return this.clubsColor; }
            set
            {
                this.clubsColor = value;
                this.RaisePropertyChanged("ClubsColor");
            }
        }

        /// <summary>
        /// Replacing the whole dictionary raises a notification, but adding or changing its entries
        /// does not. Color changes inside its pickers reach the preview through their own
        /// SelectedColorChanged handlers.
        /// </summary>
        public Dictionary<Positions, ColorPickerViewModel> PositionsColors
        {
            get { return this.positionsColors; }
            set
            {
                this.positionsColors = value;
                this.RaisePropertyChanged("PositionsColors");
            }
        }

        /// <summary>
        /// Like every notifying property here, the setter raises PropertyChanged even when the
        /// value is unchanged. Each assignment, including those in SetModel, therefore starts a
        /// fresh preview rebuild.
        /// </summary>
        public double ActionFontSize
        {
            get { return this.actionFontSize; }
            set
            {
                this.actionFontSize = value;
                this.RaisePropertyChanged("ActionFontSize");
            }
        }

        public double HerosActionFontSize
        {
            get { return this.herosActionFontSize; }
            set
            {
                this.herosActionFontSize = value;
                this.RaisePropertyChanged("HerosActionFontSize");
            }
        }

        public double PotFontSize
        {
            get { return this.potFontSize; }
            set
            {
                this.potFontSize = value;
                this.RaisePropertyChanged("PotFontSize");
            }
        }

        public double GroupFontSize
        {
            get { return this.groupFontSize; }
            set
            {
                this.groupFontSize = value;
                this.RaisePropertyChanged("GroupFontSize");
            }
        }

        public double InfoFontSize
        {
            get { return this.infoFontSize; }
            set
            {
                this.infoFontSize = value;
                this.RaisePropertyChanged("InfoFontSize");
            }
        }

        public double StacksizeFontSize
        {
            get { return this.stacksizeFontSize; }
            set
            {
                this.stacksizeFontSize = value;
                this.RaisePropertyChanged("StacksizeFontSize");
            }
        }

        /// <summary>
        /// Kept in the model as CardsWidth.
        /// </summary>
        public double CardsSize
        {
            get { return this.cardsSize; }
            set
            {
                this.cardsSize = value;
                this.RaisePropertyChanged("CardsSize");
            }
        }

        public bool IsAmountInBB
        {
            get { return this.isAmountInBB; }
            set
            {
                this.isAmountInBB = value;
                this.RaisePropertyChanged("IsAmountInBB");
            }
        }

        /// <summary>
        /// Maps to the model's AmountInDollars flag.
        /// </summary>
        public bool IsAmountInChips
        {
            get { return this.isAmountInChips; }
            set
            {
                this.isAmountInChips = value;
                this.RaisePropertyChanged("IsAmountInChips");
            }
        }

        /// <summary>
        /// Maps to the model's ToNotShowAmount flag.
        /// </summary>
        public bool DoNotShowAmount
        {
            get { return this.doNotShowAmount; }
            set
            {
                this.doNotShowAmount = value;
                this.RaisePropertyChanged("DoNotShowAmount");
            }
        }

        /// <summary>
        /// Maps to the model's IsAllActionInOneRow flag.
        /// </summary>
        public bool IsAllActionsInARow
        {
            get { return this.isAllActionsInARow; }
            set
            {
                this.isAllActionsInARow = value;
                this.RaisePropertyChanged("IsAllActionsInARow");
            }
        }

        /// <summary>
        /// Maps to the model's IsOneActionRoundInOneRow flag.
        /// </summary>
        public bool IsActionsInRoundPerRow
        {
            get { return this.isActionsInRoundPerRow; }
            set
            {
                this.isActionsInRoundPerRow = value;
                this.RaisePropertyChanged("IsActionsInRoundPerRow");
            }
        }

        /// <summary>
        /// Maps to the model's IsEveryActionInOneRow flag.
        /// </summary>
        public bool IsEveryActionInANewRow
        {
            get { return this.isEveryActionInANewRow; }
            set
            {
                this.isEveryActionInANewRow = value;
                this.RaisePropertyChanged("IsEveryActionInANewRow");
            }
        }

        public bool IsHerosActionBold
        {
            get { return this.isHerosActionBold; }
            set
            {
                this.isHerosActionBold = value;
                this.RaisePropertyChanged("IsHerosActionBold");
            }
        }

        public bool IsPotAboveBoardCards
        {
            get { return this.isPotAboveBoardCards; }
            set
            {
                this.isPotAboveBoardCards = value;
                this.RaisePropertyChanged("IsPotAboveBoardCards");
            }
        }

        public bool IsPotUnderBoardCards
        {
            get { return this.isPotUnderBoardCards; }
            set
            {
                this.isPotUnderBoardCards = value;
                this.RaisePropertyChanged("IsPotUnderBoardCards");
            }
        }

        /// <summary>
        /// GetModel(model) does not write this flag back. SetModel recomputes it from the above and
        /// under flags, so setting it alone changes nothing stored in the model.
        /// </summary>
        public bool IsPotToTheRightOfBoardCards
        {
            get { return this.isPotToTheRightOfBoardCards; }
            set
            {
                this.isPotToTheRightOfBoardCards = value;
                this.RaisePropertyChanged("IsPotToTheRightOfBoardCards");
            }
        }

        public bool IsPotInScopes
        {
            get { return this.isPotInScopes; }
            set
            {
                this.isPotInScopes = value;
                this.RaisePropertyChanged("IsPotInScopes");
            }
        }

        /// <summary>
        /// GetModel(model) does not write this flag back either. SetModel derives it from the group
        /// above and below flags.
        /// </summary>
        public bool IsGroupdOnTheLeftOfCards
        {
            get { return this.isGroupdOnTheLeftOfCards; }
            set
            {
                this.isGroupdOnTheLeftOfCards = value;
                this.RaisePropertyChanged("IsGroupdOnTheLeftOfCards");
            }
        }

        public bool IsGroupAboveCards
        {
            get { return this.isGroupAboveCards; }
            set
            {
                this.isGroupAboveCards = value;
                this.RaisePropertyChanged("IsGroupAboveCards");
            }
        }

        public bool IsGroupBelowCards
        {
            get { return this.isGroupBelowCards; }
            set
            {
                this.isGroupBelowCards = value;
                this.RaisePropertyChanged("IsGroupBelowCards");
            }
        }

        public bool ShowEffStacksize
        {
            get { return this.showEffStacksize; }
            set
            {
                this.showEffStacksize = value;
                this.RaisePropertyChanged("ShowEffStacksize");
            }
        }

        public string ActionSeprator
        {
            get { return this.actionSeprator; }
            set
            {
                this.actionSeprator = value;
                this.RaisePropertyChanged("ActionSeprator");
            }
        }

        public ColorPickerViewModel CardsAbbreviationColor
        {
            get { return this.cardsAbbreviationColor; }
            set
            {
                this.cardsAbbreviationColor = value;
                this.RaisePropertyChanged("CardsAbbreviationColor");
            }
        }

        public bool ShowBlindsLevelBeforeCards
        {
            get { return this.showBlindsLevelBeforeCards; }
            set
            {
                this.showBlindsLevelBeforeCards = value;
                this.RaisePropertyChanged("ShowBlindsLevelBeforeCards");
            }
        }

        public bool ShowAnte
        {
            get { return this.showAnte; }
            set
            {
                this.showAnte = value;
                this.RaisePropertyChanged("ShowAnte");
            }
        }

        /// <summary>
        /// ViewModel_PropertyChanged skips this property's notification. Without that exclusion,
        /// assigning the preview would start another rebuild, which would assign it again, with no
        /// end.
        /// </summary>
        public HandView Hand
        {
            get { return this.hand; }
            set { this.hand = value; 
                this.RaisePropertyChanged("Hand");
        }
    }

        public bool AutoReplay
        {
            get { return this.autoReplay; }
            set
            {
                this.autoReplay = value;
                this.RaisePropertyChanged("AutoReplay");
            }
        }

        #region MethodsNoMemoryLeak()

        /// <summary>
        /// Because this is async void, callers cannot await it: each trigger starts an independent
        /// rebuild and returns at the first await. Rebuilds can overlap, and each one sets Hand
        /// when its own parse finishes.
        /// </summary>
        private async void FillHandViewWith()
        {
            //any hand with flop, turn and river will work

            Hand handToShow = null;

            // Fixed sample hand history used only to render the preview. It is parsed again on
            // every rebuild.
            var hh = "PokerStars Hand #111013460695: Tournament #858085477, $193.52+$6.48 USD Hold'em No Limit - Level II (15/30) - 2014/01/30 15:37:59 ET\r\nTable '858085477 1' 6-max Seat #6 is the button\r\nSeat 1: AlphaPlayer (450 in chips) \r\nSeat 2: BravoPlayer (672 in chips) \r\nSeat 3: CharliePlayer (502 in chips) \r\nSeat 4: DeltaPlayer (564 in chips) \r\nSeat 5: EchoPlayer (372 in chips) \r\nSeat 6: FoxtrotPlayer (440 in chips) \r\nAlphaPlayer: posts the ante 3\r\nBravoPlayer: posts the ante 3\r\nCharliePlayer: posts the ante 3\r\nDeltaPlayer: posts the ante 3\r\nEchoPlayer: posts the ante 3\r\nFoxtrotPlayer: posts the ante 3\r\nAlphaPlayer: posts small blind 15\r\nBravoPlayer: posts big blind 30\r\n*** HOLE CARDS ***\r\nCharliePlayer: folds \r\nDeltaPlayer: folds \r\nEchoPlayer: folds \r\nFoxtrotPlayer: raises 30 to 60\r\nAlphaPlayer: folds \r\nBravoPlayer: calls 30\r\n*** FLOP *** [3s Js Kh]\r\nBravoPlayer: checks \r\nFoxtrotPlayer: bets 60\r\nBravoPlayer: calls 60\r\n*** TURN *** [3s Js Kh] [3c]\r\nBravoPlayer: checks \r\nFoxtrotPlayer: checks \r\n*** RIVER *** [3s Js Kh 3c] [2d]\r\nBravoPlayer: checks \r\nFoxtrotPlayer: bets 110\r\nBravoPlayer: calls 110\r\n*** SHOW DOWN ***\r\nFoxtrotPlayer: shows [Tc 8c] (a pair of Threes)\r\nBravoPlayer: shows [Jc 7c] (two pair, Jacks and Threes)\r\nBravoPlayer collected 493 from pot\r\n*** SUMMARY ***\r\nTotal pot 493 | Rake 0 \r\nBoard [3s Js Kh 3c 2d]\r\nSeat 1: AlphaPlayer (small blind) folded before Flop\r\nSeat 2: BravoPlayer (big blind) showed [Jc 7c] and won (493) with two pair, Jacks and Threes\r\nSeat 3: CharliePlayer folded before Flop (didn't bet)\r\nSeat 4: DeltaPlayer folded before Flop (didn't bet)\r\nSeat 5: EchoPlayer folded before Flop (didn't bet)\r\nSeat 6: FoxtrotPlayer (button) showed [Tc 8c] and lost with a pair of Threes\r\n";
            // Parsing runs on a worker task so the calling thread is not held during it. The
            // parsed hand is read afterwards from the captured handToShow variable, not from the
            // awaited task's result.
            await System.Threading.Tasks.Task<Hand>.Factory.StartNew(
                () =>
                {
                    handToShow = ParseAndProcess.Hand.FromHandHistory(hh);
                    // Before display, the preview hand is tagged with a game type marked as a
                    // tournament rather than cash.
                    handToShow.GameTypeOption = new GameTypeOption()
                    {
                        Id = 1,
                        GameType = new GameType()
                        {
                            IsTourney = true,
                            IsCash = false,
                        }
                    };
                    return handToShow;
                });
            // After the await, the HandView is built through DispatcherHelper.InvokeIfNotSTA. It
            // uses a fixed hero player, a sample filter group abbreviation, no replayer, and the
            // configuration returned by GetModel(). Assigning Hand raises its notification, which
            // ViewModel_PropertyChanged ignores.
            DispatcherHelper.InvokeIfNotSTA(() =>
                this.Hand = new HandView(
                    HandViewProps.Create(handToShow)
                        .Player("FoxtrotPlayer")
                        .Group(new ZenreVex.Model.FilterGroup()
                        {
                            Abbreviation = "Top Pair"
                        })
                        .AssignReplayer(false)
                        .Config(GetModel())
                        .Build()));
        }

        #endregion

        /// <summary>
        /// Loads the model into this view model through the property setters. Once the constructor
        /// has attached ViewModel_PropertyChanged, every assignment here raises PropertyChanged and
        /// starts its own preview rebuild. Each color string becomes a new picker whose color
        /// changes also trigger rebuilds.
        /// </summary>
        public override void SetModel(ConfigHandView model)
        {
            this.BackgroundColor = CreateColorPickerViewModel(model.BackgroundColor);
            this.PotColor = CreateColorPickerViewModel(model.PotColor);
            this.InfoColor = CreateColorPickerViewModel(model.InfoColor);
            this.GroupColor = CreateColorPickerViewModel(model.GroupColor);
            this.HeartsColor = CreateColorPickerViewModel(model.HeartsColor);
            this.SpadesColor = CreateColorPickerViewModel(model.SpadesColor);
            this.DiamondsColor = CreateColorPickerViewModel(model.DiamondsColor);
            this.ClubsColor = CreateColorPickerViewModel(model.ClubsColor);
            // All eleven positions get a picker, so every key that GetModel(model) reads is
            // present.
            this.PositionsColors = new Dictionary<Positions, ColorPickerViewModel>()
            {
                {Positions.UTG, CreateColorPickerViewModel(model.UtgColor)},
                {Positions.UTG1, CreateColorPickerViewModel(model.Utg1Color)},
                {Positions.UTG2, CreateColorPickerViewModel(model.Utg2Color)},
                {Positions.MP, CreateColorPickerViewModel(model.MpColor)},
                {Positions.MP1, CreateColorPickerViewModel(model.Mp1Color)},
                {Positions.MP2, CreateColorPickerViewModel(model.Mp2Color)},
                {Positions.CO, CreateColorPickerViewModel(model.COColor)},
                {Positions.BTN, CreateColorPickerViewModel(model.BtnColor)},
                {Positions.SB, CreateColorPickerViewModel(model.SBColor)},
                {Positions.BB, CreateColorPickerViewModel(model.BBColor)},
                {Positions.Straddle, CreateColorPickerViewModel(model.StraddleColor)},
            };
            this.ActionFontSize = model.ActionFontSize;
            this.HerosActionFontSize = model.HerosActionFontSize;
            this.PotFontSize = model.PotFontSize;
            this.GroupFontSize = model.GroupFontSize;
            this.InfoFontSize = model.InfoFontSize;
            // Card size is stored in the model as a width.
            this.CardsSize = model.CardsWidth;
            this.StacksizeFontSize = model.StacksizeFontSize;
            this.IsAmountInBB = model.AmountInBB;
            this.IsAmountInChips = model.AmountInDollars;
            this.DoNotShowAmount = model.ToNotShowAmount;
            this.IsAllActionsInARow = model.IsAllActionInOneRow;
            this.IsEveryActionInANewRow = model.IsEveryActionInOneRow;
            this.IsActionsInRoundPerRow = model.IsOneActionRoundInOneRow;
            this.IsHerosActionBold = model.IsHerosActionBold;
            this.IsPotAboveBoardCards = model.IsPotAboveBoardCards;
            this.IsPotUnderBoardCards = model.IsPotUnderBoardCards;
            // Derived flag: true only when the pot is neither above nor under the board. For
            // example, above false and under false gives true, while above true and under false
            // gives false. If both stored flags are true, above and under are both set and this
            // flag is false.
            this.IsPotToTheRightOfBoardCards = !model.IsPotUnderBoardCards && !model.IsPotAboveBoardCards;
            this.IsGroupAboveCards = model.IsGroupAboveBoardCards;
            this.IsGroupBelowCards = model.IsGroupUnderBoardCards;
            // Same rule as the pot: on-the-left is true only when the group is neither above nor
            // below the cards. For example, above false and below false gives true.
            this.IsGroupdOnTheLeftOfCards = !model.IsGroupAboveBoardCards && !model.IsGroupUnderBoardCards;
            this.ShowEffStacksize = model.ShowEffStacksize;
            this.ShowAnte = model.ShowAnte;
            this.ShowBlindsLevelBeforeCards = model.ShowBlindsLevelBeforeCards;
            this.CardsAbbreviationColor = CreateColorPickerViewModel(model.CardsAbbreviationForeground);
            this.AutoReplay = model.AutoReplay;
            // Set last; like the others it goes through the property setter and raises a
            // notification.
            IsPotInScopes = model.IsPotInScopes;
        }

        /// <summary>
        /// Copies every value back into the passed model and returns that same instance. It reads
        /// SelectedColor from each picker and looks up each position key, so SetModel must have run
        /// first; a null picker or a missing position entry throws. The derived right-of-board and
        /// left-of-cards flags are not saved, because SetModel rebuilds them from the stored
        /// above/under flags.
        /// </summary>
        public override ConfigHandView GetModel(ConfigHandView model)
        {
            model.BackgroundColor = this.BackgroundColor.SelectedColor;
            model.PotColor = this.PotColor.SelectedColor;
            model.InfoColor = this.InfoColor.SelectedColor;
            model.GroupColor = this.GroupColor.SelectedColor;
            model.HeartsColor = this.HeartsColor.SelectedColor;
            model.SpadesColor = this.SpadesColor.SelectedColor;
            model.DiamondsColor = this.DiamondsColor.SelectedColor;
            model.ClubsColor = this.ClubsColor.SelectedColor;
            model.Utg1Color = this.PositionsColors[Positions.UTG1].SelectedColor;
            model.Utg2Color = this.PositionsColors[Positions.UTG2].SelectedColor;
            model.UtgColor = this.PositionsColors[Positions.UTG].SelectedColor;
            model.Mp1Color = this.PositionsColors[Positions.MP1].SelectedColor;
            model.Mp2Color = this.PositionsColors[Positions.MP2].SelectedColor;
            model.MpColor = this.PositionsColors[Positions.MP].SelectedColor;
            model.COColor = this.PositionsColors[Positions.CO].SelectedColor;
            model.BtnColor = this.PositionsColors[Positions.BTN].SelectedColor;
            model.SBColor = this.PositionsColors[Positions.SB].SelectedColor;
            model.BBColor = this.PositionsColors[Positions.BB].SelectedColor;
            model.StraddleColor = this.PositionsColors[Positions.Straddle].SelectedColor;
            model.ActionFontSize = this.ActionFontSize;
            model.HerosActionFontSize = this.HerosActionFontSize;
            model.PotFontSize = this.PotFontSize;
            model.GroupFontSize = this.GroupFontSize;
            model.InfoFontSize = this.InfoFontSize;
            model.StacksizeFontSize = this.StacksizeFontSize;
            model.CardsWidth = this.CardsSize;
            model.AmountInBB = this.IsAmountInBB;
            model.AmountInDollars = this.IsAmountInChips;
            model.ToNotShowAmount = this.DoNotShowAmount;
            model.IsAllActionInOneRow = this.IsAllActionsInARow;
            model.IsEveryActionInOneRow = this.IsEveryActionInANewRow;
            model.IsOneActionRoundInOneRow = this.IsActionsInRoundPerRow;
            model.IsHerosActionBold = this.IsHerosActionBold;
            model.IsPotAboveBoardCards = this.IsPotAboveBoardCards;
            model.IsPotInScopes = this.IsPotInScopes;
            model.IsPotUnderBoardCards = this.IsPotUnderBoardCards;
            model.IsGroupAboveBoardCards = this.IsGroupAboveCards;
            model.IsGroupUnderBoardCards = this.IsGroupBelowCards;
            model.ShowEffStacksize = this.ShowEffStacksize;
            model.ShowAnte = this.ShowAnte;
            model.ShowBlindsLevelBeforeCards = this.ShowBlindsLevelBeforeCards;
            model.CardsAbbreviationForeground = this.CardsAbbreviationColor.SelectedColor;
            model.AutoReplay = this.AutoReplay;
            return model;
        }

        /// <summary>
        /// Wraps a stored color string in a picker and attaches the rebuild handler. This way,
        /// picking a color updates the preview even though the picker reference itself stays the
        /// same.
        /// </summary>
        private ColorPickerViewModel CreateColorPickerViewModel(string hexBase)
        {
            var picker = new ColorPickerViewModel(hexBase);
            picker.SelectedColorChanged += TableColors_PropertyChanged;

            return picker;
        }

        /// <summary>
        /// The string argument is ignored; every color change in any picker triggers a full preview
        /// rebuild.
        /// </summary>
        private void TableColors_PropertyChanged(string str)
        {
            FillHandViewWith();
        }

        /// <summary>
        /// Rebuilds the preview for any property name other than Hand, including a null or empty
        /// name.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Hand")
            {
                FillHandViewWith();
            }
        }
    }
}
