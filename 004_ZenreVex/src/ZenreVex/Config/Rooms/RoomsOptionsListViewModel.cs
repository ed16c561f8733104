using System.Runtime.CompilerServices;

using Common;

using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Config
{
    public class RoomsOptionsListViewModel : ListViewModel<RoomOptions, RoomOptionsViewModel>
    {
        #region Methods

        #region Public

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RemoveItem(RoomOptionsViewModel itemToRemove)
        {
            base.RemoveItem(itemToRemove);
            if (itemToRemove.Room == Rooms.PokerStars)
            {
                ConfigRoomsRestrictions.IsAware = true;
            }
        }
        #endregion Public

        #endregion Methods
    }
}
