/*
 * A window for hand plots; its constructor only loads the components defined in XAML.
 */
namespace ZenreVex.DataView
{
    public partial class HandPlotWindow
    {
        public HandPlotWindow()
        {
            InitializeComponent();
        }
    }
}
