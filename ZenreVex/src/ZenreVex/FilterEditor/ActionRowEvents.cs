/*
 * Prism events that carry an ActionRowViewModel when an action row is selected or unselected.
 */
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.FilterEditor
{
    //ActionRowEvents
    public class ActionRowSelected : CompositePresentationEvent<ActionRowViewModel>
    {
    }

    public class ActionRowUnselected : CompositePresentationEvent<ActionRowViewModel>
    {
    }
}
