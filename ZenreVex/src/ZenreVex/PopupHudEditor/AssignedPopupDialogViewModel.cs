/*
 * Keeps a list of assignable popups and tracks which popup or stat page the user picked. Its
 * handlers keep Popups in step with profile changes: they add a wrapper when a profile is added or
 * cloned, remove the matching wrapper on deletion and swap in a fresh wrapper on update. The
 * chosen object's id is what the dialog reports.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class AssignedPopupDialogViewModel : ObservableObject
    {
        private Repository<PopupProfile> repository;
        private ObservableCollection<AssignablePopupViewModel> popups;
        /// <summary>
        /// Typed as IHasId so either a popup wrapper or a stat page wrapper can be held.
        /// </summary>
        private IHasId selectedPopupObject;

        public ObservableCollection<AssignablePopupViewModel> Popups
        {
            get => popups;
            set
            {
                popups = value;
                RaisePropertyChanged(nameof(Popups));
            }
        }

        public IHasId SelectedPopupObject
        {
            get => selectedPopupObject;
            set
            {
                selectedPopupObject = value;
                RaisePropertyChanged(nameof(SelectedPopupObject));
            }
        }

        /// <summary>
        /// Yields 0 when nothing is selected, so 0 stands for no assignment.
        /// </summary>
        public int AssigenPopupId => SelectedPopupObject?.Id ?? 0;

        public RelayCommand<IHasId> SelectPopupObectCommand { get; set; }

        private void OnProfileAdded(PopupProfile profile)
        {
            Popups.Add(new AssignablePopupViewModel(profile));
        }

        private void OnProfileCloned(MultiEntityClonedEventArgs<PopupProfile> args)
        {
            Popups.Add(new AssignablePopupViewModel(args.Clon));
        }

        private void OnProfileDeleted(PopupProfile profile)
        {
            Popups.Remove(y => y.PopupProfile == profile);
        }

        private void OnProfileUpdated(PopupProfile profile)
        {
            Popups.Replace(y => y.PopupProfile == profile, new AssignablePopupViewModel(profile));
        }

        private void OnPopupSelected(IHasId obj)
        {
            SelectedPopupObject = obj;
        }
    }
}
