using System.Collections.ObjectModel;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class AssignedPopupDialogViewModel
    {
        /// <summary>
        /// The popup profiles, each with its stat pages, that a cell content can open as its popup; the one with the
        /// id given (a profile or one of its stat pages) starts selected. The list follows the profiles as they are
        /// added, cloned, saved and deleted.
        /// </summary>
        public AssignedPopupDialogViewModel(int assignedPopupId)
        {
            // Without a registered repository the list starts empty.
            repository = Workflow.Get<Repository<PopupProfile>>();
            Popups = new ObservableCollection<AssignablePopupViewModel>(
                (repository?.ListObjects ?? Enumerable.Empty<PopupProfile>()).Select(x => new AssignablePopupViewModel(x)));
            SelectPopupObectCommand = new RelayCommand<IHasId>(OnPopupSelected);

            // Zero means nothing is assigned, so nothing is selected. Profiles are searched before
            // stat pages, so a profile whose id equals a stat page's id is selected.
            if (assignedPopupId != 0)
                SelectedPopupObject = Popups.Cast<IHasId>()
                    .Concat(Popups.SelectMany(x => x.StatPages.OfType<IHasId>()))
                    .FirstOrDefault(x => x.Id == assignedPopupId);

            // These keep the list in step with profiles created, cloned, deleted or saved
            // elsewhere while this dialog exists.
            Workflow.EventAggregator.GetEvent<MultiEntityCreated<PopupProfile>>().Subscribe(OnProfileAdded);
            Workflow.EventAggregator.GetEvent<MultiEntityCloned<PopupProfile>>().Subscribe(OnProfileCloned);
            Workflow.EventAggregator.GetEvent<MultiEntityDeleted<PopupProfile>>().Subscribe(OnProfileDeleted);
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<PopupProfile>>().Subscribe(OnProfileUpdated);
        }
    }
}
