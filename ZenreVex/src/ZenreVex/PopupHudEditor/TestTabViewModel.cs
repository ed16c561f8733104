/*
 * Represents one tab with an editable name and a flag that switches its header into edit mode. The
 * rename handler only turns that flag on, and ToString returns the name so the tab displays as its
 * name wherever a control renders it as text.
 */
using System.Windows.Input;
using Common;

namespace ZenreVex.PopupHudEditor
{
    public class TestTabViewModel : ObservableObject
    {
        #region Properties

        public string TabName
        {
            get { return _tabName; }
            set
            {
                _tabName = value;
                RaisePropertyChanged(nameof(TabName));
            }
        }

        public bool IsHeaderInEditMode
        {
            get { return _isHeaderInEditMode; }
            set
            {
                _isHeaderInEditMode = value;
                RaisePropertyChanged(nameof(IsHeaderInEditMode));
            }
        }

        #endregion

        #region Commands

        public ICommand RenameCommand { get; set; }

        private void OnRename()
        {
            // Only turns edit mode on. Nothing in this class sets IsHeaderInEditMode back to
            // false.
            IsHeaderInEditMode = true;
        }

        #endregion

        #region Overrides of Object

        public override string ToString()
        {
            // Returns null while TabName is unset, because nothing supplies a fallback.
            return TabName;
        }

        #endregion

        #region Private methods and properties

        private string _tabName;

        private bool _isHeaderInEditMode;

        #endregion
    }
}
