using System.Windows.Controls;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// Interaction logic for StreetDetailsView.xaml
    /// </summary>
    public partial class StreetDetailsView : UserControl
    {
        public StreetDetailsView()
        {
            // Loads the XAML; elements named there stay null until this call returns.
            this.InitializeComponent();
        }
    }
}
