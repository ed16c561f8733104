/*
 * Code-behind for a players list control. A double-click on the grid passes the selected item to
 * the view model's open-popup command and ignores clicks when nothing is selected.
 */
using Common;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZenreVex.Database
{
  public partial class PlayersListView : UserControl
  {
    public PlayersListView()
    {
      InitializeComponent();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      object selectedItem = (sender as DataGrid).SelectedItem;
      if (selectedItem == null)
        return;
      this.DataContext.Cast<PlayersListViewModel>().OpenMainPopupCommand.Execute(selectedItem);
    }
  }
}
