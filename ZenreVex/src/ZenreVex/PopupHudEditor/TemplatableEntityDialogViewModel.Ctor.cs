using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class TemplatableEntityDialogViewModel<T, TViewModel>
    {
        /// <summary>
        /// The editor's dialog of a style (font, background, border): a custom value to edit and the saved templates of
        /// it; what the user applies goes to the observer.
        /// </summary>
        public TemplatableEntityDialogViewModel(ITemplatedEntityDialogObserver<T> dialogObserver, Func<T, TViewModel> entityFactory, T customValue)
        {
            DialogObserver = dialogObserver;
            _entityFactory = entityFactory;
            Repository = Workflow.Get<Repository<Template<T>>>();
            Factory = Workflow.Get<Factory<Template<T>>>();
            // If Workflow has no repository, the template list starts empty. ToList makes a
            // separate list, so later repository changes don't show here.
            Templates = new ListViewModel<Template<T>, TemplateViewModel<T, TViewModel>>(
                (Repository?.ListObjects ?? new List<Template<T>>()).ToList(), null,
                x => new TemplateViewModel<T, TViewModel>(x, entityFactory));
            // The custom entity starts selected, so applying straight away sends the custom value.
            CustomEntity = entityFactory(customValue);
            SelectedObject = CustomEntity;
            InitCommands();
        }
    }
}
