using System.Collections.ObjectModel;
using System.Linq;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class AssignablePopupViewModel
    {
        /// <summary>A popup profile that can be assigned whole, with its stat pages that can be assigned one by one.</summary>
        public AssignablePopupViewModel(PopupProfile popupProfile)
        {
            PopupProfile = popupProfile;
            Name = popupProfile.Name;
            // A profile without a popup gets an empty list of stat pages rather than null.
            StatPages = new ObservableCollection<object>(
                (popupProfile.Popup?.StatPages ?? Enumerable.Empty<StatPage>().ToList())
                .Select(x => new AssignableStatPageViewModel(x, popupProfile)));
        }
    }
}
