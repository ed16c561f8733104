using System.Collections.Generic;
using Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>An editor view model that holds others (a popup its stat pages, a stat page its items, an item its content).</summary>
    public interface IParent
    {
        IEnumerable<object> GetChildren();
    }

    /// <summary>Walks the editor's view model tree: up through ViewModelBase.Parent, down through IParent.GetChildren.</summary>
    public static class ParentExtensions
    {
        /// <summary>The view models above this one, the nearest first.</summary>
        public static IEnumerable<object> GetAllParents(this ViewModelBase viewModel)
        {
            // A null view model yields nothing. The walk yields the first parent that is not a
            // ViewModelBase and stops there.
            object parent = viewModel?.Parent;
            while (parent != null)
            {
                yield return parent;
                parent = (parent as ViewModelBase)?.Parent;
            }
        }

        /// <summary>The view models below this one, depth first, this one not included.</summary>
        public static IEnumerable<object> GetAllChildren(this IParent parent)
        {
            foreach (object child in parent.GetChildren())
            {
                // Null children are skipped and not descended into.
                if (child == null)
                    continue;

                yield return child;

                // Each level adds a nested iterator. The children must never lead back to an
                // ancestor, or the walk never ends.
                if (child is IParent childParent)
                    foreach (object grandChild in childParent.GetAllChildren())
                        yield return grandChild;
            }
        }
    }
}
