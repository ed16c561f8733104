/*
 * An item whose expanded or collapsed state is read and set.
 */
namespace ZenreVex.Common
{
    public interface IExpandable
    {
        bool IsExpanded { get; set; }
    }
}
