/*
 * Edits one popup-bearing profile type, holding the chosen profile, its root popup view model and
 * a save command. The selection dialog drives the editor: a new choice there sets Profile, which
 * rebuilds the popup tree. Saving turns that tree back into the profile's popup model and persists
 * the entity.
 */
using System.Linq;
using System.Windows.Input;

using Common;

using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class EditorViewModel<T> : EditorViewModel where T : MultiEntity, IHasPopup, new()
    {
        private T profile;
        private MultiEntitySelectionDialogViewModel<T> profileSelectionDialog;
        private bool isHiddenInEditor;

        public EditorViewModel(T profile)
        {
            profileSelectionDialog = new MultiEntitySelectionDialogViewModel<T>();

            // Falls back to the first stored profile of this type when none is passed; with an
            // empty repository Profile stays null and saving stays disabled.
            ProfileSelectionDialog.SelectedItem = profile ?? Workflow.Get<Repository<T>>().ListObjects.FirstOrDefault();
            // Subscribed only after the initial SelectedItem is set, so Profile is assigned
            // directly on the next line.
            ProfileSelectionDialog.SelectedItemChanged += OnSelectedProfileChanged;
            Profile = ProfileSelectionDialog.SelectedItem;
            SaveProfileCommand = new RelayCommand(Save, CanSave);
        }

        public ICommand SaveProfileCommand { get; set; }

        public bool IsHud { get; set; }

        public T Profile
        {
            get => profile;
            set
            {
                profile = value;

                if (profile != null)
                {
                    IsHiddenInEditor = profile.IsHiddenInEditor;
                    // Gives the editor a tab to show: a popup with no stat pages gets a "New tab"
                    // page added to the model itself, so it is kept if saved.
                    if (profile.Popup.StatPages.Count == 0)
                        profile.Popup.StatPages.Add(new StatPage {Title = "New tab"});
                    RootPopup = new PopupViewModel(profile.Popup, this)
                    {
                        IsRootPopup = true
                    };
                }
                else
                {
                    RootPopup = null;
                    IsHiddenInEditor = false;
                }

                RaisePropertyChanged(nameof(Profile));
            }
        }

        public MultiEntitySelectionDialogViewModel<T> ProfileSelectionDialog
        {
            get => profileSelectionDialog;
            set
            {
                profileSelectionDialog = value;
                RaisePropertyChanged(nameof(ProfileSelectionDialog));
            }
        }

        public bool IsHiddenInEditor
        {
            get => isHiddenInEditor;
            set
            {
                isHiddenInEditor = value;
                RaisePropertyChanged(nameof(IsHiddenInEditor));
            }
        }

        protected virtual void OnSelectedProfileChanged(T obj)
        {
            Profile = obj;
        }

        private void Save()
        {
            // Marks base profiles on save: "Default" becomes "Default (edited)", while a name
            // already ending in "(edited)" is left alone, so repeated saves add no second suffix.
            if (Profile.IsBase &&
                !ProfileSelectionDialog.SelectedItem.Name.EndsWith("(edited)"))
            {
                ProfileSelectionDialog.SelectedItem.Name =
                    ProfileSelectionDialog.SelectedItem.Name + " (edited)";
            }

            Profile.Popup = RootPopup.GetModel();
            Profile.SaveEntity();
        }

        private bool CanSave()
        {
            return Profile != null;
        }
    }
}
