namespace ZenreVex.Replayer
{
    public partial class ReplayerHandListView
    {
        public ReplayerHandListView()
        {
            InitializeComponent();
        }
    }
}
