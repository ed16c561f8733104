/*
 * A Prism event type that carries HandsCounterValueChangedArgs to its subscribers.
 */
namespace ZenreVex.Import
{
    public class HandsCounterValueChanged : Microsoft.Practices.Prism.Events.CompositePresentationEvent<HandsCounterValueChangedArgs>
    {
    }
}
