/*
 * Shows and edits per-room options: the hero name, the preferred seats per table size and the time
 * zone shift. SetModel derives read-only facts about the room (converter and side software
 * download entries in the current language, whether a dynamic HUD is supported and what it needs)
 * and builds the seat row view models. GetModel writes back only the hero name, the seat options
 * and the custom shift. The shift is shown as the room default when none is stored, and saved as
 * null when it equals that default.
 */
using ZenreVex.Common;
using ZenreVex.Hud;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace ZenreVex.Config
{
    public partial class RoomOptionsViewModel : ViewModelBase<RoomOptions>
    {
        public override void SetModel(RoomOptions model)
        {
            this.Room = model.Room;
            this.RoomName = model.Room.FullName();
            // For PokerMaster only the dynamic HUD flag is set; Converters and SideSoftwares keep
            // their prior values, and both Requires flags stay as they were.
            if (this.Room != Poker.Rooms.PokerMaster)
            {
                // Download links follow the interface language: Russian links when the language is
                // Русский, English links otherwise.
                this.Converters = model.Room.HhConverters().Select(x => new ExternalSoftwareViewModel(x.Name(), ConfigLanguage.I.Language == ZenreVex.Common.Languages.Русский ? x.DownloadLinkRu() : x.DownloadLinkEn()))
                    .ToList();
                this.SideSoftwares = model.Room.IntegratedSideSoftwares().ToList(x =>
                    new ExternalSoftwareViewModel(x.ToString(), ConfigLanguage.I.Language == ZenreVex.Common.Languages.Русский ? x.DownloadUrlRu() : x.DownloadUrlEn()));
                // A dynamic HUD is available through own injection or any integrated side
                // software. Side software is required only when own injection is not supported,
                // and a converter only when the room itself is unsupported.
                this.SupportsDynamicHUD = this.Room.IsOwnInjectionSupported() || this.Room.IntegratedSideSoftwares().Count > 0;
                this.RequiresSideSoftware = this.SupportsDynamicHUD && !this.Room.IsOwnInjectionSupported();
                this.RequiresConverter = !this.Room.IsSupported();
            }
            else
            {
                this.SupportsDynamicHUD = true;
            }
            
            this.HeroName = model.HeroName;
            this.SeatOptions = model.SeatOptions.Select(x => new PreferedSeatOptionViewModel(x)).ToObservableCollection();

            this.TimeZoneShiftHours = model.CustomTimeZoneShiftHrs ?? TimeShiftHelper.GetDefaultTimeShift(model.Room);
        }

        public override RoomOptions GetModel(RoomOptions model)
        {
            // Blank or whitespace-only names are stored as null; other names are trimmed, so "
            // abc " becomes "abc".
            model.HeroName = String.IsNullOrWhiteSpace(this.HeroName) ? null : this.HeroName.Trim();

            model.SeatOptions = this.SeatOptions.Select(x => x.GetModel()).ToList();

            // A shift equal to the room default is stored as null. With a default of 2, choosing 2
            // saves null and choosing 5 saves 5; SetModel maps null back to the default.
            model.CustomTimeZoneShiftHrs = (TimeZoneShiftHours == TimeShiftHelper.GetDefaultTimeShift(model.Room)) ? null : TimeZoneShiftHours;

            return model;
        }

        ZenreVex.Poker.Rooms room;
        public ZenreVex.Poker.Rooms Room
        {
            get { return room; }
            set { room = value; }
        }

        string roomName;
        public string RoomName
        {
            get { return roomName; }
            set { roomName = value; }
        }

        bool requiresConverter = false;
        public bool RequiresConverter
        {
            get { return requiresConverter; }
            set { requiresConverter = value; }
        }

        bool requiresSideSoftware = false;
        public bool RequiresSideSoftware
        {
            get { return requiresSideSoftware; }
            set { requiresSideSoftware = value; }
        }

        bool supportsDynamicHUD = false;
        public bool SupportsDynamicHUD
        {
            get { return supportsDynamicHUD; }
            set { supportsDynamicHUD = value; }
        }

        List<ExternalSoftwareViewModel> converters;
        public List<ExternalSoftwareViewModel> Converters
        {
            get { return converters; }
            set { converters = value; }
        }

        List<ExternalSoftwareViewModel> sideSoftwares;
        public List<ExternalSoftwareViewModel> SideSoftwares
        {
            get { return sideSoftwares; }
            set { sideSoftwares = value; }
        }

        private List<int> availableTimeZones;
        public List<int> AvailableTimeZones
        {
            get { return availableTimeZones; }
            set { availableTimeZones = value; }
        }

        ObservableCollection<PreferedSeatOptionViewModel> seatOptions;
        public ObservableCollection<PreferedSeatOptionViewModel> SeatOptions
        {
            get { return seatOptions; }
            set { seatOptions = value; this.RaisePropertyChanged("SeatOptions"); }
        }

        string heroName;
        public string HeroName
        {
            get { return heroName; }
            set { heroName = value; this.RaisePropertyChanged("HeroName"); }
        }

        int timeZoneShiftHours;
        public int TimeZoneShiftHours
        {
            get { return timeZoneShiftHours; }
            set { timeZoneShiftHours = value; this.RaisePropertyChanged("TimeZoneShiftHours"); }
        }
    }
}
