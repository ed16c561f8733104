/*
 * Bindable view model for one database entry, holding its name, an edit-mode flag and a size text
 * used for display. Name and IsInEditMode raise change notifications while SizeString does not.
 */
using Common;

namespace ZenreVex.Config
{
    public partial class DatabaseViewModel : ObservableObject
    {
        public string Name
        {
            get => name;
            set
            {
                name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public bool IsInEditMode
        {
            get => isInEditMode;
            set
            {
                isInEditMode = value;
                RaisePropertyChanged(nameof(IsInEditMode));
            }
        }

        /// <summary>
        /// Unlike the other properties, setting this raises no PropertyChanged, so bound views do
        /// not refresh on change.
        /// </summary>
        public string SizeString
        {
            get => sizeString;
            set => sizeString = value;
        }

        /// <summary>
        /// With Name "Main" and SizeString "2 MB" this yields "Main (2 MB)"; with no size text it
        /// yields just the name.
        /// </summary>
        public override string ToString() => SizeString != null ? $"{Name} ({SizeString})" : Name;

        private string name;
        private bool isInEditMode;
        private string sizeString;
    }
}
