using System.Globalization;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class MainPopupViewModel
    {
        /// <summary>
        /// The head of the player's main popup: the nickname with the count of hands, the colour marker dialog and
        /// the switch of the game type and popup profile.
        /// </summary>
        public MainPopupViewModel(StatisticsViewData data, StatisticsViewContext context)
        {
            Data = data;
            Context = context;
            Nickname = data.Nickname;
            // Shown next to the nickname, for example 1500 hands as "(1500)", whatever the user's
            // culture.
            HandsString = "(" + data.HandsCount.ToString(CultureInfo.InvariantCulture) + ")";
            ColorMarkerDialog = new ColorMarkerDialogViewModel(data.Player, data.GameTypeOption, context);
            // Profile id 0 when the context has no popup profile.
            SwitchGametypeProfileDialog = new SwitchGametypeProfileDialogViewModel<PopupProfile>(data.GameTypeOption, context.PopupProfile?.Id ?? 0, this);
        }
    }
}
