using Microsoft.Practices.Prism.Events;

namespace Common
{
    /// <summary>The lower library's part of the start: the program's event aggregator goes into the Workflow, with the
    /// default dialog services (the modules that follow may register their own in their place).</summary>
    public class CommonModule
    {
        /// <summary>Makes <paramref name="eventAggregator"/> (when given) the one that Workflow.EventAggregator gives,
        /// registers it as the IEventAggregator service, and registers the message boxes and file dialogs.</summary>
        public void Initialize(IEventAggregator eventAggregator = null)
        {
            if (eventAggregator != null)
                Workflow.EventAggregator = eventAggregator;
            Workflow.RegisterInstance(Workflow.EventAggregator);
            Workflow.RegisterInstance<IMessageDialogService>(new MessageBoxDialogService());
            Workflow.RegisterInstance<IFileDialogs>(new FileDialogs());
        }
    }
}
