/*
 * Keeps the selected hand in view: when the selected item loads, the list scrolls so that the item
 * sits in the centre of the view.
 */
using ZenreVex.Common.Extensions;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// Interaction logic for ReplayerHandListView.xaml
    /// </summary>
    public partial class ReplayerHandListView : UserControl
    {
        private void OnSelectedItemLoaded(object sender, RoutedEventArgs e)
        {
            ListView.ScrollToCenterOfView(ListView.SelectedItem);
        }
    }
}
