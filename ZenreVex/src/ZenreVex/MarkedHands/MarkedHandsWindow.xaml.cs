/*
 * Code-behind for the marked-hands window; its constructor only loads the XAML.
 */
namespace ZenreVex.MarkedHands
{
    public partial class MarkedHandsWindow
    {
        public MarkedHandsWindow()
        {
            InitializeComponent();
        }
    }
}
