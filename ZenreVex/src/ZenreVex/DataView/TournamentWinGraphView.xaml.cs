/*
 * Code-behind for the tournament win graph control; its constructor only loads the XAML-defined
 * layout.
 */
#region

using System.Windows.Controls;

#endregion

namespace ZenreVex.DataView
{
    /// <summary>
    /// Логика взаимодействия для TournamentsWinGraphView.xaml
    /// </summary>
    public partial class TournamentsWinGraphView : UserControl
    {
        public TournamentsWinGraphView()
        {
            InitializeComponent();
        }
    }
}
