using System;
using System.Collections.Generic;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// View models of the entities an editor has opened: selecting an entity again brings back its view model
    /// with the edits not saved yet. Each selection is published (SelectedItemChangedInItemsPool).
    /// </summary>
    public class ViewModelsPool<TModel, TViewModel> : ObservableObject where TViewModel : ViewModelBase<TModel>
    {
        private readonly Func<TModel, TViewModel> viewModelConstructor;
        private readonly Dictionary<TModel, TViewModel> viewModels = new Dictionary<TModel, TViewModel>();
        private TViewModel selectedItem;

        public ViewModelsPool(Func<TModel, TViewModel> viewModelConstructor)
        {
            this.viewModelConstructor = viewModelConstructor;
        }

        public TViewModel SelectedItem
        {
            get => selectedItem;
            private set
            {
                selectedItem = value;
                RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        public void SelectModel(TModel model)
        {
            // Null clears the selection and publishes no event.
            if (model == null)
            {
                SelectedItem = null;
                return;
            }

            TViewModel viewModel;
            // Models are dictionary keys, so TModel's equality decides reuse. Nothing in this
            // class removes a view model once made.
            if (!viewModels.TryGetValue(model, out viewModel))
                viewModels.Add(model, viewModel = viewModelConstructor(model));

            SelectedItem = viewModel;
            // The event is published even when the same model is selected again.
            Workflow.EventAggregator.GetEvent<SelectedItemChangedInItemsPool<TViewModel>>().Publish(viewModel);
        }
    }
}
