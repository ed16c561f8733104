using System;
using Common;

namespace ZenreVex.Common
{
    public partial class MultiEntityEditorViewModel<T, TViewModel>
    {
        /// <summary>The editor of the entities of type T: a tree of its own over them, the view models of the entities
        /// opened (made by the constructor given), the one given opened first.</summary>
        public MultiEntityEditorViewModel(T entity, Func<T, TViewModel> viewModelContructor)
        {
            this.viewModelContructor = viewModelContructor;
            EntitiesPool = new ViewModelsPool<T, TViewModel>(viewModelContructor);
            EntitiesTree = TreeHelper.CloneMultiEntityTree<T>();
            // Subscribed before the entity is set below, so any change event raised by that is
            // handled.
            EntitiesTree.SelectedEntityChanged += OnSelectedReportChanged;
            NavigationMenu = new NavigationMenuViewModel(EditorsTitle);

            // With no entity given, the editor opens with nothing selected.
            if (entity != null)
            {
                EntitiesPool.SelectModel(entity);
                EntitiesTree.SelectedEntity = entity;
            }
        }
    }
}
