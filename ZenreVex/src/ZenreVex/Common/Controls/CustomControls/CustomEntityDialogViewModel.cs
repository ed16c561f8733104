using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Common;
using ZenreVex.Model;
using ZenreVex.Properties;

namespace ZenreVex.Common.Controls.CustomControls
{
    /// <summary>
    /// Viewmodel class for custom entity editor base class
    /// </summary>
    public class CustomEntityDialogViewModel<T> : CustomEntityDialogViewModel
    {
        /// <summary>
        /// Set once in the constructor; every command opens this editor service.
        /// </summary>
        private readonly IEditorService<T> editorService;
        private Action<T> selectedEntityChanged;
        private T entity;
        private string entityName;

        /// <summary>
        /// Event occurs when entity is changed
        /// </summary>
        public event Action<T> SelectedEntityChanged
        {
            add { selectedEntityChanged += value; }
            remove { selectedEntityChanged -= value; }
        }

        /// <summary>
        /// Entity property
        /// Returns edited entity
        /// </summary>
        public T Entity
        {
            get { return entity; }
            set
            {
                // Compared before assigning, so PropertyChanged always fires but
                // SelectedEntityChanged fires only when the value really differs. object.Equals
                // also handles null on either side.
                var changed = !Equals(entity, value);
                entity = value;
                RaisePropertyChanged();
                if (changed)
                    OnEntityEdited(value);
            }
        }


        /// <summary>
        /// Entities name property
        /// Returns name of edited entities. 
        /// </summary>
        public string EntityName
        {
            get { return entityName; }
            set { entityName = value; }
        }
        
        /// <summary>
        /// Constructor of the viewmodel
        /// </summary>
        public CustomEntityDialogViewModel(T entity, IEditorService<T> iEditorService)
        {
            editorService = iEditorService;
            // Goes through the setter, but no handler can be subscribed yet during construction,
            // so only PropertyChanged has an effect here.
            Entity = entity;
            // The type name of T is used as the resource key for the display name.
            EntityName = PropertiesHelper<Properties.Common>.GetValue(typeof(T).Name);
        }

        /// <summary>
        /// Event fires when entity edited
        /// </summary>
        private void OnEntityEdited(T newEntity)
        {
            selectedEntityChanged?.Invoke(newEntity);
        }

        /// <summary>
        /// Command to set the new entity
        /// Opens editor with new entity
        /// </summary>
        public ICommand SetEntityCommand
        {
            get
            {
                Action execute = () =>
                {
                    // Requires T to have a public parameterless constructor; otherwise
                    // CreateInstance throws. A null result from the editor leaves Entity
                    // unchanged.
                    T newEntity = editorService.ShowEditorDialog(Activator.CreateInstance<T>());
                    if (newEntity != null)
                        Entity = newEntity;
                };
                return new RelayCommand(execute, SetEntityCanExecute);
            }
        }

        /// <summary>
        /// Command to edit the entity
        /// Opens editor with entity
        /// </summary>
        public ICommand EditEntityCommand
        {
            get
            {
                Action execute = () =>
                {
                    // Guards direct execution, since the can-execute check is not enforced when
                    // the command is invoked in code.
                    if (Entity == null)
                        return;
                    T newEntity = editorService.ShowEditorDialog(Entity);
                    if (newEntity != null)
                    {
                        Entity = newEntity;
                        // Raised here as well, so subscribers are told of an edit even when the
                        // editor returns an instance the setter considers equal.
                        OnEntityEdited(newEntity);
                    }
                };
                return new RelayCommand(execute, EditEntityCanExecute);
            }
        }

        /// <summary>
        /// Command to remove the entity
        /// </summary>
        public ICommand RemoveEntityCommand
        {
            get
            {
                // For reference types this sets null, which enables Set and disables Edit and
                // Remove.
                Action execute = () => { Entity = default(T); };
                return new RelayCommand(execute, RemoveEntityCanExecute);
            }
        }

        /// <summary>
        /// Check if it is possible to set new entity
        /// If entity is null then we can set new entity
        /// </summary>
        private bool SetEntityCanExecute()
        {
            // Set is allowed only when there is no entity, and Edit and Remove only when there is
            // one, so the two groups never apply together.
            return Entity == null;
        }

        /// <summary>
        /// Check if it is possible to edit entity
        /// If entity is not null then we can call edit command
        /// </summary>
        private bool EditEntityCanExecute()
        {
            return Entity != null;
        }

        /// <summary>
        /// Check if it is possible to remove entity
        /// If entity is not null then we can call remove command
        /// </summary>
        private bool RemoveEntityCanExecute()
        {
            return Entity != null;
        }
    }
    /// <summary>
    /// Class of viewmodel for custom entity editor window
    /// </summary>
    public class CustomEntityDialogViewModel : ObservableObject
    {
        /// <summary>
        /// Constructor for classes which derived from CustomEntityDialogViewModel
        /// </summary>
        public CustomEntityDialogViewModel()
        {
        }
    }
}
