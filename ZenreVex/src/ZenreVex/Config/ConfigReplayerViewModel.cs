/*
 * Exposes the six replayer settings of a ConfigReplayer as bindable properties. SetModel copies
 * the model's values into the view model, and GetModel writes the edited values back into a given
 * model and returns it, so the two methods must cover the same set of fields. Each setter stores
 * the value and raises PropertyChanged even if the value is unchanged.
 */
using Common;
using ZenreVex.Config;
using ZenreVex.Poker;
using ZenreVex.Replayer;

namespace ZenreVex.Config
{
    public class ConfigReplayerViewModel : ConfigViewModelBase<ConfigReplayer>
    {
        /// <summary>
        /// When setModel is true, the base class is expected to load the passed model into the
        /// properties.
        /// </summary>
        public ConfigReplayerViewModel(ConfigReplayer model, bool setModel = true, object parent = null) :
            base(model, setModel, parent)
        {
        }

        /// <summary>
        /// The values are only read here; the model object is not kept, so later edits do not reach
        /// it until GetModel is called.
        /// </summary>
        public override void SetModel(ConfigReplayer model)
        {
            ShowOpponentsCards = model.ShowOpponentsCards;
            ShowBbsInsteadOfAmounts = model.ShowBbsInsteadOfAmounts;
            AutoPlayActionIntervalMs = model.AutoPlayActionIntervalMs;
            ShowHerosCards = model.ShowHerosCards;
            SynscronizeHUDWithRealGame = model.SynscronizeHUDWithRealGame;
            ReplayerAlwaysOnTop = model.ReplayerAlwaysOnTop;
        }

        /// <summary>
        /// This changes the passed instance in place and returns it rather than building a new one.
        /// </summary>
        public override ConfigReplayer GetModel(ConfigReplayer model)
        {
            model.ShowOpponentsCards = ShowOpponentsCards;
            model.ShowBbsInsteadOfAmounts = ShowBbsInsteadOfAmounts;
            model.AutoPlayActionIntervalMs = AutoPlayActionIntervalMs;
            model.ShowHerosCards = ShowHerosCards;
            model.SynscronizeHUDWithRealGame = SynscronizeHUDWithRealGame;
            model.ReplayerAlwaysOnTop = ReplayerAlwaysOnTop;
            return model;
        }


        public bool ShowOpponentsCards
        {
            get => showOpponentsCards;
            set
            {
                showOpponentsCards = value;
                RaisePropertyChanged(nameof(ShowOpponentsCards));
            }
        }

        public bool ShowHerosCards
        {
            get => showHerosCards;
            set
            {
                showHerosCards = value;
                RaisePropertyChanged(nameof(ShowHerosCards));
            }
        }

        public bool ShowBbsInsteadOfAmounts
        {
            get => showBbsInsteadOfAmounts;
            set
            {
                showBbsInsteadOfAmounts = value;
                RaisePropertyChanged(nameof(ShowBbsInsteadOfAmounts));
            }
        }

        /// <summary>
        /// The interval is passed through in both directions without any range check, so zero or
        /// negative values reach the model unchanged.
        /// </summary>
        public int AutoPlayActionIntervalMs
        {
            get => autoPlayActionIntervalMs;
            set
            {
                autoPlayActionIntervalMs = value;
                RaisePropertyChanged(nameof(AutoPlayActionIntervalMs));
            }
        }

        public bool SynscronizeHUDWithRealGame
        {
            get { return synscronizeHUDWithRealGame; }
            set
            {
                synscronizeHUDWithRealGame = value;
                RaisePropertyChanged(nameof(SynscronizeHUDWithRealGame));
            }
        }

        public bool ReplayerAlwaysOnTop
        {
            get => replayerAlwaysOnTop;
            set
            {
                replayerAlwaysOnTop = value;
                RaisePropertyChanged(nameof(ReplayerAlwaysOnTop));
            }
        }

        /// <summary>
        /// These fields back the properties above and start at false and zero until SetModel fills
        /// them.
        /// </summary>
        private bool showOpponentsCards;
        private bool showHerosCards;
        private bool showBbsInsteadOfAmounts;
        private int autoPlayActionIntervalMs;
        private bool synscronizeHUDWithRealGame;
        private bool replayerAlwaysOnTop;
    }
}
