namespace ZenreVex.Replayer
{
    public partial class ReplayerSeatView
    {
        /// <summary>
        /// A seat of the replayed hand: it follows the seat view model it is given as its data context (and while it is
        /// loaded) to run the animations the hand raises, each as long as the board cards' (200 ms).
        /// </summary>
        public ReplayerSeatView()
        {
            InitializeComponent();
            // ChipsFromPotAtSdAnimDelayMs is not set and stays 0.
            ChipsAnimationDurationMs = 200;
            FoldAnimationDurationMs = 200;
            ActionAnimationDurationMs = 200;
            IsActiveAnimationDurationMs = 200;
            // Loaded subscribes again after Unloaded. Each handler is attached at most once, as
            // subscribing removes it first.
            DataContextChanged += OnViewModelChanged;
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }
    }
}
