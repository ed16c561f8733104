/*
 * Holds a bindable list of tabs, the tab currently selected and a layout orientation flag. Adding
 * a tab appends one named "new tab" and selects it. Removing a tab selects the first tab that
 * remains, or none if the list is now empty.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;

namespace ZenreVex.PopupHudEditor
{
    public class TestPopupViewModel : ObservableObject
    {
        #region Properties

        public ObservableCollection<TestTabViewModel> Tabs
        {
            get { return _tabs; }
            set
            {
                _tabs = value;
                RaisePropertyChanged(nameof(Tabs));
            }
        }

        public TestTabViewModel SelectedTab
        {
            get { return _selectedTab; }
            set
            {
                _selectedTab = value;
                RaisePropertyChanged(nameof(SelectedTab));
            }
        }

        public bool IsVerticalOrientation
        {
            get { return _isVerticalOrientation; }
            set
            {
                _isVerticalOrientation = value;
                RaisePropertyChanged(nameof(IsVerticalOrientation));
            }
        }

        #endregion

        #region Commands

        public ICommand AddNewTabCommand { get; set; }

        public RelayCommand<TestTabViewModel> RemoveTabCommand { get; set; }

        #endregion

        #region Private methods and properties

        private ObservableCollection<TestTabViewModel> _tabs;

        private TestTabViewModel _selectedTab;

        private bool _isVerticalOrientation;

        private void OnAddNewTab()
        {
            var tabModel = new TestTabViewModel { TabName = "new tab" };
            // Tabs must already be assigned, because Add on a null collection throws a
            // NullReferenceException.
            Tabs.Add(tabModel);
            SelectedTab = tabModel;
        }

        private void OnRemoveTab(TestTabViewModel tab)
        {
            // Remove returns false without throwing when the tab is absent, and the selection is
            // still reset to the first tab.
            Tabs.Remove(tab);
            // FirstOrDefault yields null once the last tab is gone, which leaves no tab selected.
            SelectedTab = Tabs.FirstOrDefault();
        }

        #endregion
    }
}
