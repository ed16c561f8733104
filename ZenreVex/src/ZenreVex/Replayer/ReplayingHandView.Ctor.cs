/*
 * Creates the view from its markup alone, with no handlers or state.
 */
namespace ZenreVex.Replayer
{
    public partial class ReplayingHandView
    {
        public ReplayingHandView()
        {
            InitializeComponent();
        }
    }
}
