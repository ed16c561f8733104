/*
 * Code-behind for a window whose content is defined entirely in its XAML; the constructor only
 * loads that markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Логика взаимодействия для ShutdownWindow.xaml
    /// </summary>
    public partial class ShutDownWindow : Window
    {
        public ShutDownWindow()
        {
            InitializeComponent();
        }
    }
}
