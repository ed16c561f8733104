/*
 * Creates the hand history window and loads its XAML-defined content.
 */
namespace ZenreVex.Replayer
{
    public partial class HandHistoryWindow
    {
        public HandHistoryWindow()
        {
            InitializeComponent();
        }
    }
}
