/*
 * Declares two Prism events that carry TreeItemEventArgs: one for an inserted item and one for a
 * removed item.
 */
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Common
{
    public class TreeItemInserted : CompositePresentationEvent<TreeItemEventArgs>
    {
       
    }

    public class TreeItemRemoved : CompositePresentationEvent<TreeItemEventArgs>
    {
       
    }
}
