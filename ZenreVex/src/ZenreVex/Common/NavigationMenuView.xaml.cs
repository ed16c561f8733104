/*
 * Binds function keys to navigation commands for the whole window that hosts the menu. On first
 * load the control hooks the parent window's PreviewKeyDown, and each mapped key runs the matching
 * view-model command with a null parameter.
 */
using Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZenreVex.Common
{
    /// <summary>
    /// Логика взаимодействия для NavigationMenuView.xaml
    /// </summary>
    public partial class NavigationMenuView : UserControl
    {
        public NavigationMenuView()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        /// <summary>
        /// DataContext must hold a NavigationMenuViewModel when a key arrives, or the cast throws.
        /// </summary>
        private NavigationMenuViewModel ViewModel => (NavigationMenuViewModel)DataContext;

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Detaching first keeps a reloaded control from subscribing to the window a second
            // time.
            Loaded -= OnLoaded;
            this.FindParentWindow().PreviewKeyDown += this.OnWindowPreviewKeyDown;
        }

        /// <summary>
        /// Keys F3 to F8 and F12 map to commands, and other keys fall through. e.Handled is never
        /// set, so every key keeps routing to other handlers.
        /// </summary>
        private void OnWindowPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F7)
            {
                this.ViewModel.OpenFiltersEditorCommand.Execute(null);
            }
            else if (e.Key == Key.F8)
            {
                this.ViewModel.OpenMarkedHandsCommand.Execute(null);
            }
            else if (e.Key == Key.F12)
            {
                this.ViewModel.OpenConfigurationEditorCommand.Execute(null);
            }
            else if (e.Key == Key.F3)
            {
                this.ViewModel.OpenReportsCommand.Execute(null);
            }
            else if (e.Key == Key.F4)
            {
                this.ViewModel.OpenSessionsCommand.Execute(null);
            }
            else if (e.Key == Key.F5)
            {
                this.ViewModel.OpenHudEditorCommand.Execute(null);
            }
            else if (e.Key == Key.F6)
            {
                this.ViewModel.OpenPopupEditorCommand.Execute(null);
            }
        }
    }
}
