/*
 * Hosts a search-and-pick list in a dialog window and turns keyboard and mouse input into a dialog
 * outcome. Once the template is applied, double-clicks on either templated list and key presses in
 * the control reach the handlers. Arrow keys go to the data context so it can move the selection,
 * while Return, Escape and double-click decide the result and close the hosting window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Common;
using ZenreVex.PopupHudEditor;

namespace ZenreVex.Common
{
    public partial class SearchInListDialogView : Control
    {
        /// <summary>The search box and the items that hit it; the item selected in the dialog's view model is the one taken.</summary>
        public SearchInListDialogView()
        {
            InitializeComponent();
            // With no source given, the path resolves against DataContext, so SelectedEntity
            // follows the view model's SelectedItem and holds what Return or a double-click will
            // accept.
            SetBinding(SelectedEntityProperty, new Binding("SelectedItem"));
        }

        public static readonly DependencyProperty SelectedEntityProperty =
            DependencyProperty.Register("SelectedEntity", typeof(object), typeof(SearchInListDialogView), new PropertyMetadata(null));

        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(SearchInListDialogView), new PropertyMetadata(null));

        private ListBox ListBox => GetTemplateChild("PART_ListBox") as ListBox;

        private ListBox SearchResults => GetTemplateChild("PART_SearchResults") as ListBox;

        public object SelectedEntity
        {
            get { return GetValue(SelectedEntityProperty); }
            set { SetValue(SelectedEntityProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            // Passing true also delivers events already marked handled, because the list box
            // handles mouse-down itself to select items and would otherwise hide the click from
            // this handler.
            SearchResults.AddHandler(MouseLeftButtonDownEvent, new RoutedEventHandler(OnMouseLeftButtonDown), true);
            AddHandler(KeyDownEvent, new RoutedEventHandler(OnKeyDown), true);
            ListBox.AddHandler(MouseLeftButtonDownEvent, new RoutedEventHandler(OnMouseLeftButtonDown), true);
        }

        private void OnKeyDown(object sender, RoutedEventArgs e)
        {
            KeyEventArgs keyEventArgs = e as KeyEventArgs;

            // Arrow keys are ignored unless the data context implements IKeyUpDownObserver; moving
            // the selection is left to it.
            if (keyEventArgs.Key == Key.Down && DataContext is IKeyUpDownObserver)
            {
                DataContext.Cast<IKeyUpDownObserver>().OnKeyArrowDownDown();
            }
            else if (keyEventArgs.Key == Key.Up && DataContext is IKeyUpDownObserver)
            {
                DataContext.Cast<IKeyUpDownObserver>().OnKeyArrowUpDown();
            }
            else if (keyEventArgs.Key == Key.Escape)
            {
                // Escape clears the selection first and closes without setting a dialog result
                // here.
                SelectedEntity = null;
                Close();
            }
            else if (keyEventArgs.Key == Key.Return)
            {
                // The result is true only when something is selected, so Return with nothing
                // selected still closes but reports false.
                DialogService.SetDialogResult(this.FindParentWindow(), SelectedEntity != null);
                Close();
            }
        }

        private void OnMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            // Only a double click commits; a single click is left to the list box to change the
            // selection.
            if (e.Cast<MouseButtonEventArgs>().ClickCount == 2)
            {
                DialogService.SetDialogResult(this.FindParentWindow(), SelectedEntity != null);

                Close();
            }
        }

        private void Close()
        {
            // Does nothing when the control is not inside a window.
            this.FindParentWindow()?.Close();
        }
    }
}
