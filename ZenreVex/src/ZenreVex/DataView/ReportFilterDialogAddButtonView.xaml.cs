/*
 * Code-behind for a user control whose add button shows or hides the AddFilterPopup.
 */
using ZenreVex.Localization;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Interaction logic for ReportFilterDialogAddButtonView.xaml
    /// </summary>
    public partial class ReportFilterDialogAddButtonView : UserControl
    {
        public ReportFilterDialogAddButtonView()
        {
            InitializeComponent();
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // Flipping IsOpen makes one click open the popup and the next one close it.
            this.AddFilterPopup.IsOpen = !AddFilterPopup.IsOpen;
        }
    }
}
