/*
 * List view model pairing each RoomOptions entry with a RoomOptionsViewModel. Removal goes through
 * the base list and additionally sets ConfigRoomsRestrictions.IsAware once a PokerStars entry is
 * removed.
 */
using System.Runtime.CompilerServices;

using Common;

using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Config
{
    public class RoomsOptionsListViewModel : ListViewModel<RoomOptions, RoomOptionsViewModel>
    {
        public RoomsOptionsListViewModel(System.Collections.Generic.List<RoomOptions> model = null, ZenreVex.Common.UndoRedo.Zenmenia.UndoRedoManager undoRedoManager = null)
            : base(model, undoRedoManager)
        {
        }

        #region Methods

        #region Public

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RemoveItem(RoomOptionsViewModel itemToRemove)
        {
            base.RemoveItem(itemToRemove);
            // With IsAware true, ConfigRooms.Load no longer adds PokerStars or Pacific back, so
            // this removal persists across reloads.
            if (itemToRemove.Room == Rooms.PokerStars)
            {
                ConfigRoomsRestrictions.IsAware = true;
            }
        }
        #endregion Public

        #endregion Methods
    }
}
