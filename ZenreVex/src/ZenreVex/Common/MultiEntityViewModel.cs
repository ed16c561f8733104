/*
 * View model for a named MultiEntity that copies its name, description and base flag, and offers
 * the name as search text. SetModel raises IsSettingModel while it assigns Name, so the Name
 * setter renames the repository's copy of the entity without saving it, whereas a later edit of
 * Name saves at once. GetModel writes back only Name and Description; IsBase is read from the
 * model but not written back.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common.SearchDialog;

namespace ZenreVex.Common
{
    public partial class MultiEntityViewModel<T> : ViewModelBase<T>, ISearchableItem where T : MultiEntity
    {
        /// <summary>
        /// True only during SetModel's assignments; the Name setter reads it to hold off
        /// SaveEntity.
        /// </summary>
        protected bool IsSettingModel;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MultiEntityViewModel(T model) : base(model)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(T model)
        {
            IsSettingModel = true;

            // A null name becomes "New " plus the type name, for example "New Foo" when T is Foo.
            // A blank but non-null name is dropped by the setter, so Name keeps its previous
            // value.
            Name = model.Name ?? ("New " + typeof(T).Name);
            Description = model.Description;
            IsBase = model.IsBase;

            IsSettingModel = false;

            // Editing is blocked only for a locked entity that is also hidden in the editor or
            // whose pack is not purchased; an unlocked entity is never blocked.
            IsEditingBlocked = model.IsLocked && (model.IsHiddenInEditor || !LicenseProvider.IsPackPurchased(model.PackId));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override T GetModel(T model)
        {
            model.Name = Name;
            model.Description = Description;

            return model;
        }

        public bool IsBase { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool IsEditingBlocked { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        private string _name;

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _name;

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Null, empty or whitespace values are ignored without any notice.
                if (string.IsNullOrWhiteSpace(value))
                    return;

                if (_name != value)
                {
                    // On the first assignment _name is null, so the repository is skipped and only
                    // later renames reach the stored entity.
                    if (_name != null)
                    {
                        // Looks up the entity by the model's Id; if none is found, only the view
                        // model's name changes.
                        var entity = Workflow.Get<Repository<T>>().GetById(Model.Id);

                        if (entity != null)
                        { 
                            entity.Name = value;

                            if (!IsSettingModel)
                                entity.SaveEntity();
                        }
                    }

                    _name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        private string _description;
        public string Description
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _description;

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _description = value;
                RaisePropertyChanged("Description");
            }
        }

        /// <summary>
        /// Search matching runs on the name.
        /// </summary>
        public string SearchableText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => Name;
        }

        private bool _hitsSearchCriteria;
        public bool HitsSearchCriteria
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _hitsSearchCriteria;

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Equal values return early, so no change notice fires.
                if (_hitsSearchCriteria == value)
                    return;

                _hitsSearchCriteria = value;
                RaisePropertyChanged("HitsSearchCriteria");
            }
        }

        public int SearchPriority { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return Name;
        }
    }
}
