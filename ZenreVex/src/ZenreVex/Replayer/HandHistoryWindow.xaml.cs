using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// Interaction logic for HandHistoryWindow.xaml
    /// </summary>
    public partial class HandHistoryWindow : Window
    {
    }
}
