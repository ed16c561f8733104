/*
 * Editor view model for ConfigRooms. SetModel wraps the stored room entries in a
 * RoomsOptionsListViewModel ordered by room priority, and GetModel writes the edited list back
 * into the supplied model.
 */
using System.Runtime.CompilerServices;

using Common;

using ZenreVex.Common;
using ZenreVex.Poker;


namespace ZenreVex.Config
{
    public class ConfigRoomsViewModel : ConfigViewModelBase<ConfigRooms>
    {
        #region Fields

        private RoomsOptionsListViewModel rooms;

        #endregion Fields

        #region Properties

        #region Public

        public RoomsOptionsListViewModel RoomsOptions
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => rooms;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                rooms = value;
                // Raising the notification lets views bound to RoomsOptions pick up the list that
                // SetModel swaps in.
                RaisePropertyChanged("RoomsOptions");
            }
        }

        #endregion Public

        #endregion Properties

        #region Methods

        #region Public

        #region Constructor

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConfigRoomsViewModel(ConfigRooms model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        #endregion Constructor

        #region Override

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(ConfigRooms model)
        {
            // Sorted descending with RoomsPriorityComparer; the second argument is the list's
            // undo/redo manager, so none is attached.
            RoomsOptions = new RoomsOptionsListViewModel(model.RoomsOptions.SortByDesc(x => x.Room, new RoomsPriorityComparer()), null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override ConfigRooms GetModel(ConfigRooms model)
        {
            // Replaces the model's whole list, so any entry removed in the editor also disappears
            // from the model.
            model.RoomsOptions = RoomsOptions.GetModel();
            return model;
        }

        #endregion Override

        #endregion Public

        #endregion Methods
    }
}
