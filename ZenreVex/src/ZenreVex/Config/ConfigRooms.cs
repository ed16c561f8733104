using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using Common;

using ZenreVex.Common;
using ZenreVex.Poker;

using ProtoBuf;

namespace ZenreVex.Config
{
    [Serializable]
    [ProtoContract]
    [ViewModel(typeof(ConfigRoomsViewModel))]
    [Config]
    public class ConfigRooms : SingleFileObject<ConfigRooms>, IHasDefault<ConfigRooms>
    {
        #region Fields

        private static ConfigRooms instance;
        #endregion Fields

        #region Properties

        #region Static

        #region Public

        public static ConfigRooms I
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => instance ?? (instance = new ConfigRooms().Load());
        }

        #endregion Public

        #endregion Static

        #region Public

        [ProtoMember(1)]
        public List<RoomOptions> RoomsOptions = new List<RoomOptions>();

        #endregion Public

        #endregion Properties

        #region Methods

        #region Static

        #region Public

        /// <summary>
        /// A new list is built on every read, so Default can change the IPoker copy without
        /// touching the lists of other rooms.
        /// </summary>
        public static List<PreferedSeatOption> DefaultPreferedSeats
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return new List<PreferedSeatOption>()
                {
                    new PreferedSeatOption(2, 1),
                    new PreferedSeatOption(3, 2),
                    new PreferedSeatOption(4, 2),
                    new PreferedSeatOption(6, 4),
                    new PreferedSeatOption(9, 5),
                    new PreferedSeatOption(10, 5),
                };
            }
        }

        #endregion Public

        #endregion Static

        #region Public

        #region Override

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override ConfigRooms Load()
        {
            ConfigRooms loaded = base.Load();
            // A failed base load is passed through unchanged, and no rooms are added to it.
            if (loaded == null)
                return null;

            List<Rooms> availableRooms = new List<Rooms>(EnumHelper.GetValues<Rooms>());

            // Since && binds tighter than ||, PokerStars and Pacific are excluded only when
            // IsAware is true; otherwise every enum value passes, Unrecognized included, unlike in
            // Default.
            foreach (Rooms room in availableRooms.Where(delegate (Rooms x) { return x != Rooms.PokerStars && x != Rooms.Pacific || !ConfigRoomsRestrictions.IsAware; }))
            {
                // Add room
                if (!loaded.RoomsOptions.Any(x => x.Room == room))
                {
                    // Existing entries are never overwritten; only rooms with no entry get the
                    // default seats.
                    loaded.RoomsOptions.Add(new RoomOptions
                    {
                        Room = room,
                        SeatOptions = DefaultPreferedSeats
                    });
                }
            }

            // Drops stored entries whose room value is not among the current enum values.
            loaded.RoomsOptions.Remove(x => !availableRooms.Contains(x.Room));

            return loaded;
        }

        #endregion Override

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConfigRooms Default()
        {
            return new ConfigRooms()
            {
                RoomsOptions = EnumHelper.GetValues<Rooms>().NotEqual(Rooms.Unrecognized).Select(x =>
                {
                    List<PreferedSeatOption> seatOptions = DefaultPreferedSeats;
                    if (x == Rooms.IPoker)
                    {
                        seatOptions = DefaultPreferedSeats;
                        // First throws if no entry has TableSize 10; the default list built just
                        // above holds one.
                        seatOptions.First(y => y.TableSize == 10).PreferedSeat = 6; // For 10 max
                    }

                    return new RoomOptions
                    {
                        Room = x,
                        SeatOptions = seatOptions
                    };
                }).ToList()
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetPreferedSeat(int tableSize, Rooms room)
        {
            RoomOptions option = RoomsOptions.NotNull()
                                             .FirstOrDefault(x => x.Room == room);
            // With no matching entry, a temporary RoomOptions holding the default seats answers,
            // so an unknown room still gets a seat.
            if (option == null)
                return new RoomOptions
                {
                    SeatOptions = DefaultPreferedSeats
                }.GetPreferedSeat(tableSize);

            return option.GetPreferedSeat(tableSize);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetHeroname(Rooms room)
        {
            // Unlike GetPreferedSeat there is no fallback here: a room with no entry yields null.
            RoomOptions option = RoomsOptions.FirstOrDefault(x => x.Room == room);
            if (option == null)
                return null;

            return option.HeroName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int? GetCustomTimeShiftHours(Rooms room)
        {
            return RoomsOptions.FirstOrDefault(x => x.Room == room)?.CustomTimeZoneShiftHrs;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetCustomTimShiftHours(Rooms room, int? value)
        {
            // First throws InvalidOperationException when the room has no entry, so callers must
            // only pass rooms already present.
            RoomsOptions.First(x => x.Room == room).CustomTimeZoneShiftHrs = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetLiveHandsSavingDirectory(Rooms room)
        {
            string dir = RoomsOptions.FirstOrDefault(x => x.Room == room)?.LiveHandsSavingDirectory;
            // The fixed PokerMaster folder is used only when there is no entry or the stored
            // directory is null; an empty string is returned as is.
            if (dir == null && room == Rooms.PokerMaster)
                return "C:\\PokerMasterHh";
            return dir;
        }
        #endregion Public

        #endregion Methods
    }
}
