/*
 * Drives a dialog where the user chooses either a custom entity of type T or a saved Template<T>,
 * and reports that choice to DialogObserver. _entityFactory wraps the custom entity in a
 * TViewModel. Each time that view model raises Changed, a copy of its model is applied at once and
 * it becomes SelectedObject. Templates lists template view models backed by Repository and
 * Factory. Saving turns the custom entity into a new template at the top of that list, and
 * deleting removes a template from the repository and then from the list. The observer receives
 * CloneByProto copies of the models, not the edited instances themselves. SetSelectedObject and
 * SetSelectedCustomEntity seed the dialog from outside.
 */
using System;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Common;
using Common;

namespace ZenreVex.PopupHudEditor
{
    public partial class TemplatableEntityDialogViewModel<T, TViewModel>
        : ObservableObject, IMouseClickOnItemObserver
        where TViewModel : ViewModelBase<T>, IHasChangedEvent<TViewModel>

    {
        #region Members

        private readonly Func<T, TViewModel> _entityFactory;
        public readonly ITemplatedEntityDialogObserver<T> DialogObserver;

        /// <summary>
        /// True only while OnDeleteTemplateExecute removes a template from the repository and then
        /// from the list.
        /// </summary>
        protected bool IsDeleting;
        public Repository<Template<T>> Repository;
        protected readonly Factory<Template<T>> Factory;
        #endregion

        #region properties

        private TViewModel _customEntity;
        public TViewModel CustomEntity
        {
            get { return _customEntity; }
            set
            {
                // The Changed handler is attached only when a different instance is assigned, so
                // assigning the same view model again adds no second handler and raises no
                // notification.
                var hasValue = !ReferenceEquals(_customEntity, value);
                _customEntity = value;
                if (hasValue)
                {
                    _customEntity.Changed += entity =>
                    {
                        // Applies a copy of the changed entity's model, then makes the custom
                        // entity the current selection.
                        DialogObserver.OnApplyCustomEntityExecute(entity.GetModel().CloneByProto());
                        SelectedObject = CustomEntity;
                    };
                    RaisePropertyChanged("CustomEntity");
                }
            }
        }

        private ListViewModel<Template<T>, TemplateViewModel<T, TViewModel>> _templates;
        public ListViewModel<Template<T>, TemplateViewModel<T, TViewModel>> Templates
        {
            get
            {
                return _templates;
            }
            set
            {
                _templates = value;
                RaisePropertyChanged("Templates");
            }
        }

        private object _selectedObject;
        public object SelectedObject
        {
            get { return _selectedObject; }
            set
            {
                _selectedObject = value;
                RaisePropertyChanged("SelectedObject");
            }
        }

        private bool _isExpanded;
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;

                RaisePropertyChanged("IsExpanded");
            }
        }

        public System.Windows.Input.ICommand SaveToTemplatesCommand { get; set; }
        public System.Windows.Input.ICommand CloseCommand { get; set; }
        public RelayCommand<TemplateViewModel<T, TViewModel>> DeleteTemplateCommand { get; set; }
        public System.Windows.Input.ICommand ApplySelectionCommand { get; set; }

        #endregion

        #region ctor

        private void InitCommands()
        {
            DeleteTemplateCommand = new RelayCommand<TemplateViewModel<T, TViewModel>>(OnDeleteTemplateExecute);
            SaveToTemplatesCommand = new RelayCommand(OnSaveToTemplatesExecute);
            ApplySelectionCommand = new RelayCommand(OnApplySelectionExecute);
            CloseCommand = new RelayCommand(OnCloseExecute);
        }
        #endregion

        #region Methods

        private void OnApplySelectionExecute()
        {
            // SelectedObject may hold a template view model or the custom entity view model. Any
            // other value, including null, applies nothing.
            if (SelectedObject is TemplateViewModel<T, TViewModel>)
            {
                DialogObserver.OnApplyTemplateExecute(((TemplateViewModel<T, TViewModel>)SelectedObject).GetModel().CloneByProto());
            }
            else if (SelectedObject is TViewModel)
            {
                DialogObserver.OnApplyCustomEntityExecute(((TViewModel)SelectedObject).GetModel().CloneByProto());
            }
        }

        protected void OnSaveToTemplatesExecute()
        {
            // The template wraps the CloneByProto copy of the custom model rather than the model
            // itself.
            Template<T> customTemplate = new Template<T>(CustomEntity.GetModel().CloneByProto());
            // Registered under the placeholder name "new name"; the view model built next starts
            // in edit mode.
            Factory.CreateObject(customTemplate, "new name");
            var customTemplateVm = new TemplateViewModel<T, TViewModel>(customTemplate, _entityFactory)
            {
                IsInEditMode = true
            };
            // Index 0 puts the newly saved template first in the list.
            Templates.InsertItem(customTemplateVm, 0);
        }

        private void OnDeleteTemplateExecute(TemplateViewModel<T, TViewModel> templateVm)
        {
            IsDeleting = true;

            Template<T> template = templateVm.GetModel();

            Repository.RemoveAndDeleteObject(template);

            Templates.RemoveItem(templateVm);
            IsDeleting = false;
        }

        public TemplatableEntityDialogViewModel<T, TViewModel> SetSelectedObject(object obj)
        {
            // Null leaves all state unchanged and still returns this, so chained calls keep
            // working.
            if (obj == null)
                return this;
            if (obj is T)
            {
                // A plain T becomes the custom entity and is selected directly.
                CustomEntity = _entityFactory((T)obj);
                SelectedObject = CustomEntity;
            }
            else if (obj is Template<T>)
            {
                // For a template, its Value becomes the custom entity. The list item whose model
                // Id matches is selected in Templates, or null if none matches, and SelectedObject
                // is left as it was. Any other type throws an ArgumentException that names the
                // expected and actual types.
                CustomEntity = _entityFactory(obj.Cast<Template<T>>().Value);
                Templates.SelectedItem = Templates.Items.FirstOrDefault(x => x.Model.Id == obj.Cast<Template<T>>().Id);
            }
            else throw new ArgumentException(string.Format("Given object should be of type {0} or {1} but was of type {2}", typeof(T), typeof(Template<T>), obj.GetType()));
            return this;
        }

        public void SetSelectedCustomEntity(T entity)
        {
            // Same as SetSelectedObject for a T, but with no null or type check and no return
            // value.
            CustomEntity = _entityFactory(entity);
            SelectedObject = CustomEntity;
        }

        public void OnMouseClickOnItem(object item)
        {
            // A click applies the clicked template immediately, without ApplySelectionCommand. The
            // item is treated as a template view model through Cast.
            DialogObserver.OnApplyTemplateExecute(item.Cast<TemplateViewModel<T, TViewModel>>().GetModel().CloneByProto());
        }

        private void OnTemplateSelected(TemplateViewModel<T, TViewModel> x)
        {
            // Stores the template view model as the selection that ApplySelectionCommand will
            // apply.
            SelectedObject = x;
        }

        private void OnCloseExecute()
        {
            // Closing only collapses the dialog; nothing is applied or saved.
            IsExpanded = false;
        }

        #endregion
    }
}
