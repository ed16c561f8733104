/*
 * An object whose parent, of any type, is read and set.
 */
namespace ZenreVex.Common
{
    public interface IHasParent
    {
        object Parent { get; set; }
    }
}
