using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Common.RoomsDialog
{
    /// <summary>
    /// The rooms a popup item shows in (display options): every room with a check box. WasSelectionChanged tells
    /// whether the user changed the checks, so that the options keep their stored rooms when not.
    /// </summary>
    public class RoomsDialogViewModel : ObservableObject
    {
        private readonly bool isMultipleSelection;
        private bool wasSelectionChanged;

        /// <param name="selectedRooms">the rooms checked at the start</param>
        /// <param name="isMultipleSelection">several rooms may be checked; else checking one unchecks the others</param>
        public RoomsDialogViewModel(IEnumerable<Rooms> selectedRooms, bool isMultipleSelection)
        {
            this.isMultipleSelection = isMultipleSelection;
            // A null selectedRooms checks nothing, and duplicates collapse in the set.
            var selected = new HashSet<Rooms>(selectedRooms ?? Enumerable.Empty<Rooms>());
            // There is one entry per room of RoomsHelper.AllRooms, in that order. Selected rooms
            // that are not in AllRooms are dropped.
            Rooms = new ObservableCollection<RoomCheckViewModel>(
                RoomsHelper.AllRooms.Select(room => new RoomCheckViewModel(room, selected.Contains(room), OnRoomCheckChanged)));
        }

        public ObservableCollection<RoomCheckViewModel> Rooms { get; }

        public bool WasSelectionChanged
        {
            get => wasSelectionChanged;
            private set
            {
                wasSelectionChanged = value;
                RaisePropertyChanged(nameof(WasSelectionChanged));
            }
        }

        /// <summary>The rooms checked.</summary>
        public List<Rooms> GetModel()
        {
            return Rooms.Where(x => x.IsChecked).Select(x => x.Room).ToList();
        }

        private void OnRoomCheckChanged(RoomCheckViewModel changed)
        {
            // In single selection, checking one room unchecks the others silently, so their
            // callbacks do not run again. Unchecking the only checked room leaves none checked.
            if (!isMultipleSelection && changed.IsChecked)
                foreach (RoomCheckViewModel other in Rooms.Where(x => x != changed && x.IsChecked))
                    other.SetCheckedSilently(false);

            // This is set on any check change, even one that returns the checks to where they
            // started.
            WasSelectionChanged = true;
        }
    }

    /// <summary>One room of the rooms dialog and whether it is checked.</summary>
    public class RoomCheckViewModel : ObservableObject
    {
        private readonly System.Action<RoomCheckViewModel> checkChanged;
        private bool isChecked;

        public RoomCheckViewModel(Rooms room, bool isChecked, System.Action<RoomCheckViewModel> checkChanged)
        {
            Room = room;
            this.isChecked = isChecked;
            this.checkChanged = checkChanged;
        }

        public Rooms Room { get; }

        public bool IsChecked
        {
            get => isChecked;
            set
            {
                // Setting the same value raises nothing and calls no callback, so it never marks
                // the selection changed.
                if (isChecked == value)
                    return;
                isChecked = value;
                RaisePropertyChanged(nameof(IsChecked));
                checkChanged?.Invoke(this);
            }
        }

        /// <summary>
        /// Updates the check and the view without calling checkChanged.
        /// </summary>
        internal void SetCheckedSilently(bool value)
        {
            isChecked = value;
            RaisePropertyChanged(nameof(IsChecked));
        }
    }
}
