/*
 * Backs one badge cell in the popup HUD editor. SetModel copies the popup flag and the badge's id
 * and name into bindable properties, and GetModel writes back the flag and the chosen popup id.
 * Turning IsPopupAssigned on creates the popup dialog view model on demand. The clone and edit
 * commands pass EntityId to MultiEntityCellContentHelper<Badge>.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.Properties;

namespace ZenreVex.PopupHudEditor
{
    public partial class BadgeCellContentViewModel : ViewModelBase<BadgeCellContent>, IMultiEntityContainer<Badge>, IMultiEntityCellContent
    {
        private string nameField;
        private int entityIdField;
        private bool isPopupAssignedField;
        private AssignedPopupDialogViewModel assignedPopupDialogField;

        public override void SetModel(BadgeCellContent model)
        {
            IsPopupAssigned = model.IsPopupAssigned;
            EntityId = model.Badge.Id;
            Name = model.Badge.Name;
        }

        public override BadgeCellContent GetModel(BadgeCellContent model)
        {
            // A popup counts as assigned only when the flag is on and the dialog holds a nonzero
            // id. For example, a true flag with a null dialog gives 0, so the model stores false.
            model.IsPopupAssigned = IsPopupAssigned && (AssignedPopupDialog?.AssigenPopupId ?? 0) != 0;

            // When no popup is assigned, the model's AssignedPopupId keeps whatever value it
            // already had.
            if (model.IsPopupAssigned)
            {
                model.AssignedPopupId = AssignedPopupDialog?.AssigenPopupId ?? 0;
            }

            return model;
        }

        public string Name
        {
            get { return this.nameField; }
            set { this.nameField = value; this.RaisePropertyChanged("Name"); }
        }

        public int EntityId
        {
            get { return this.entityIdField; }
            set { this.entityIdField = value; this.RaisePropertyChanged("EntityId"); }
        }

        public bool IsPopupAssigned
        {
            get { return this.isPopupAssignedField; }
            set
            {
                this.isPopupAssignedField = value;
                // The dialog is created only once, seeded from Model.AssignedPopupId. Turning the
                // flag off keeps the dialog, so turning it back on restores the earlier choice.
                if(IsPopupAssigned && AssignedPopupDialog == null)
                    AssignedPopupDialog = new AssignedPopupDialogViewModel(Model.AssignedPopupId);
                this.RaisePropertyChanged("IsPopupAssigned");
            }
        }

        public AssignedPopupDialogViewModel AssignedPopupDialog
        {
            get { return this.assignedPopupDialogField; }
            set { this.assignedPopupDialogField = value; this.RaisePropertyChanged("AssignedPopupDialog"); }
        }

        public object CloneExecute()
        {
            return new MultiEntityCellContentHelper<Badge>().CloneExecute(EntityId);
        }

        /// <summary>
        /// Opens an editor on a copy of the badge and points this cell at the copy's id. It returns
        /// null and leaves the cell unchanged when the current id does not resolve.
        /// </summary>
        public object CloneAndReplaceExecute()
        {
            var newBadge = new MultiEntityCellContentHelper<Badge>().CloneExecute(EntityId);

            if (newBadge != null)
            {
                EntityId = newBadge.Id;
            }

            return newBadge;
        }

        public void EditExecute()
        {
            new MultiEntityCellContentHelper<Badge>().EditExecute(EntityId);
        }

        /// <summary>
        /// Refreshes the name only when the badge matches this cell's id. Badges with any other id
        /// are ignored.
        /// </summary>
        private void UpdateBadge(Badge badge)
        {
            if (EntityId == badge.Id)
            {
                EntityId = badge.Id;
                Name = badge.Name;
            }
        }
    }
}
