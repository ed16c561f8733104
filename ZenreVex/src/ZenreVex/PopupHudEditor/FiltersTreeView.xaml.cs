using System;
using System.Windows;
using System.Windows.Controls;
using Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    ///     Interaction logic for FiltersTreeView.xaml
    /// </summary>
    public partial class FiltersTreeView : UserControl
    {
        public FiltersTreeView()
        {
            InitializeComponent();
            // the tree shown is an editor's own copy (TreeHelper.CloneMultiEntityTree), which TreesSyncManager keeps in
            // step with the others until it is closed: it closes with the window that shows it
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(this);
            // A view that is not in a window has no closing to follow.
            if (window == null)
                return;
            // Removing the handler before adding it keeps a single one when Loaded fires more than
            // once, so the observer hears of the closing only once.
            window.Closed -= OnWindowClosed;
            window.Closed += OnWindowClosed;
        }

        private void OnWindowClosed(object sender, EventArgs e)
        {
            (DataContext as IParentWindowClosingObserver)?.OnParentWindowClosing();
        }
    }
}
