/*
 * An item whose selected state can be both read and changed.
 */
namespace ZenreVex.Common
{
    public interface ISelectable
    {
        bool IsSelected { get; set; }
    }
}
