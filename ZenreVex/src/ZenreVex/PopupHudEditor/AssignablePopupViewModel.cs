/*
 * Wraps a popup profile as a selectable item; replacing StatPages notifies bound views.
 */
using System.Collections.ObjectModel;
using Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class AssignablePopupViewModel : ObservableObject, IHasId
    {
        private ObservableCollection<object> statPages;

        public PopupProfile PopupProfile { get; set; }

        public string Name { get; set; }

        public ObservableCollection<object> StatPages
        {
            get => statPages;
            set
            {
                statPages = value;
                RaisePropertyChanged(nameof(StatPages));
            }
        }

        /// <summary>
        /// Id and ToString read the wrapped profile, so PopupProfile must be set before either is
        /// used; ToString shows the profile's name, not Name.
        /// </summary>
        public int Id => PopupProfile.Id;

        public override string ToString()
        {
            return PopupProfile.Name;
        }
    }
}
