/*
 * Code-behind for the game types configuration view; the constructor only loads the component
 * defined in its XAML.
 */
using System.Windows.Controls;

namespace ZenreVex.Config
{
    /// <summary>
    /// Interaction logic for ConfigGameTypesView.xaml
    /// </summary>
    public partial class ConfigGameTypesView : UserControl
    {
        #region Constructors

        public ConfigGameTypesView()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
