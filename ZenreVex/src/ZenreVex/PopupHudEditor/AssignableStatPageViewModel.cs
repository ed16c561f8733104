/*
 * Wraps a stat page with its parent popup profile as a selectable item, so a page can be picked
 * across popups.
 */
using Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class AssignableStatPageViewModel : ObservableObject, IHasId
    {
        private string name;

        public StatPage StatPage { get; set; }

        public PopupProfile ParentPopup { get; set; }

        public string Name
        {
            get => name;
            set
            {
                name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public int Id => StatPage.Id;

        public override string ToString()
        {
            // Shows popup name, arrow, page title, e.g. "Main → Stats"; both StatPage and
            // ParentPopup must be set.
            return ParentPopup.Name + " → " + StatPage.Title;
        }
    }
}
