/*
 * Extends the multi-entity filter editor with a collapsible filters panel, a test command and the
 * rule that enables OK. Toggling the panel writes the new state into the shared window settings
 * and saves them, so the stored layout follows the view model.
 */
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    public partial class FilterEditorViewModel : MultiEntityEditorViewModel<Filter, FilterViewModel>
    {
        private bool _isFiltersPanelCollapsed;
        private ICommand _switchIsCollapsedFiltersCommand;

        public bool IsFiltersPanelCollapsed
        {
            get { return _isFiltersPanelCollapsed; }
            set { _isFiltersPanelCollapsed = value; RaisePropertyChanged("IsFiltersPanelCollapsed"); }
        }

        public ICommand SwitchIsCollapsedFiltersCommand
        {
            get { return _switchIsCollapsedFiltersCommand; }
            set { _switchIsCollapsedFiltersCommand = value; }
        }

        /// <summary>
        /// A new RelayCommand is built on each read of this property.
        /// </summary>
        public ICommand TestCommand => new RelayCommand(TestFilter, CanTestFilter);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool OnOkCanExecute()
        {
            // True only in dialog mode with a selected filter whose action tab, hand-strength
            // expression panel and preflop tab are not all default. Changing any one of the three
            // enables OK.
            return IsInDialogMode
                && EntitiesPool.SelectedItem != null
                && !(EntitiesPool.SelectedItem.ActionTab.IsDefault && EntitiesPool.SelectedItem.HandStrengthTab.ExpressionPanelPanel.IsDefault
                    && EntitiesPool.SelectedItem.PreflopTab.IsDefault);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SwitchIsCollapsedFilters()
        {
            IsFiltersPanelCollapsed = !IsFiltersPanelCollapsed;
            ConfigFilterEditorWindow.I.IsFitersTreeCollapsed = IsFiltersPanelCollapsed;
            ConfigFilterEditorWindow.I.Save();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TestFilter()
        {
            // With no selection, the ?. skips the whole call, clone included, and ShowTest
            // receives null.
            TestFilterSevice.ShowTest(EntitiesPool.SelectedItem?.GetModel(EntitiesPool.SelectedItem.Model.CloneByProto()));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanTestFilter()
        {
            return EntitiesPool.SelectedItem != null;
        }
    }
}
