using Microsoft.Practices.Prism.Events;

namespace Common.CompositeEvents
{
    /// <summary>Published (through Workflow.EventAggregator) by a singleton's Save with the saved instance.</summary>
    public class SingletonChanged<T> : CompositePresentationEvent<T>
    {
    }

    /// <summary>Published when the application begins to close.</summary>
    public class ApplicationClosing : CompositePresentationEvent<object>
    {
    }
}
