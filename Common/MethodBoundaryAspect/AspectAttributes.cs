using System;

namespace Common.MethodBoundaryAspect.Fody.Attributes
{
    // The attributes of the MethodBoundaryAspect weaving (Fody) that the code marks its methods with. Nothing weaves
    // them in this build: they say what a method is for and do nothing at run time unless code reads them.

    /// <summary>Names the aspect (a class) that wraps the marked method.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor, AllowMultiple = true)]
    public sealed class AspectMethodAttribute : Attribute
    {
        public AspectMethodAttribute(Type aspectType)
        {
            AspectType = aspectType;
        }

        public Type AspectType { get; }
    }

    /// <summary>Marks a method (taking one object argument) that handles the program event named.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class EventSubscriberAttribute : Attribute
    {
        public EventSubscriberAttribute(EventNames eventName)
        {
            EventName = eventName;
        }

        public EventNames EventName { get; }
    }

    /// <summary>The aspect named by [AspectMethod(typeof(EventSubscriberAspect))]: it subscribes a method marked
    /// [EventSubscriber] to the event that the attribute names.</summary>
    public sealed class EventSubscriberAspect
    {
    }

    /// <summary>The program events that [EventSubscriber] methods handle.</summary>
    public enum EventNames
    {
        /// <summary>A hand has been appended to the import queue.</summary>
        HandAppended,
        /// <summary>The import queue has been emptied.</summary>
        QueueEmpty
    }
}
