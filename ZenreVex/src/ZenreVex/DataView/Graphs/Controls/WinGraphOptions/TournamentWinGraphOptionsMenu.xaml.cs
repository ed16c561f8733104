/*
 * Code-behind for a tournament win graph options menu; its constructor only loads the XAML-defined
 * content.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView.Graphs.Controls.WinGraphOptions
{
    public partial class TournamentWinGraphOptionsMenu : UserControl
    {
        public TournamentWinGraphOptionsMenu()
        {
            InitializeComponent();
        }
    }
}
