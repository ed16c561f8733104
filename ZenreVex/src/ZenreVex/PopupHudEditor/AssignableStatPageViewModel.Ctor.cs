/*
 * Wraps one stat page for assignment, keeping the popup profile it belongs to and showing its
 * title.
 */
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class AssignableStatPageViewModel
    {
        public AssignableStatPageViewModel(StatPage statPage, PopupProfile parentPopup)
        {
            StatPage = statPage;
            ParentPopup = parentPopup;
            Name = statPage.Title;
        }
    }
}
