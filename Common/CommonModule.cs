using Microsoft.Practices.Prism.Events;

namespace Common
{
    /// <summary>The lower library's part of the start: the program's event aggregator goes into the Workflow.</summary>
    public class CommonModule
    {
        /// <summary>Makes <paramref name="eventAggregator"/> (when given) the one that Workflow.EventAggregator gives, and
        /// registers it as the IEventAggregator service.</summary>
        public void Initialize(IEventAggregator eventAggregator = null)
        {
            if (eventAggregator != null)
                Workflow.EventAggregator = eventAggregator;
            Workflow.RegisterInstance(Workflow.EventAggregator);
        }
    }
}
