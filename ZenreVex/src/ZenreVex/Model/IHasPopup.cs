/*
 * One popup getter and setter, shared by holders such as PopupProfile.
 */
namespace ZenreVex.Model
{
    public interface IHasPopup
    {
        Popup Popup { get; set; }
    }
}
