using System.Linq;
using Common;
using Common.CompositeEvents;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.RangeResearch
{
    public partial class RangeReportViewModel
    {
        /// <summary>
        /// The editor of a range report: it fills itself from the report once the database service it reads the
        /// report's last build from is at hand, keeps its pickers (rooms, popup profiles, colour markers, game types,
        /// aliases) up to date with their sources, and saves the report when one of its options changes.
        /// </summary>
        public RangeReportViewModel(RangeReport model) : base(model, false)
        {
            // Must be set before SetModel, which reads the report's last build header through it.
            _dbService = Workflow.Get<IRangeResearchDbService>();

            // The pickers are filled before SetModel so the model's values can be matched against
            // them. UpdateColorMarkers preselects the blank marker, and SetModel then overwrites
            // it.
            AvailableRooms = RoomsHelper.AllRooms.ToList();
            AvailableGameTypes = ConfigGameTypes.I.GameTypes;
            UpdateProfiles();
            UpdateAliases();
            UpdateColorMarkers();

            SetModel(model);

            var events = Workflow.EventAggregator;
            events.GetEvent<SingletonChanged<ConfigColorMarkers>>().Subscribe(OnColorMarkersChanged);
            events.GetEvent<SingletonChanged<ConfigGameTypes>>().Subscribe(OnGameTypesChanged);
            events.GetEvent<MultiEntityCreated<PopupProfile>>().Subscribe(OnPopupProfileAdded);
            events.GetEvent<MultiEntitySaved<PopupProfile>>().Subscribe(OnPopupProfileUpdated);
            events.GetEvent<MultiEntityDeleted<PopupProfile>>().Subscribe(OnPopupProfileDeleted);
            events.GetEvent<MultiEntityCreated<PlayerAlias>>().Subscribe(OnAliasAdded);
            events.GetEvent<MultiEntitySaved<PlayerAlias>>().Subscribe(OnAliasUpdated);
            events.GetEvent<MultiEntityDeleted<PlayerAlias>>().Subscribe(OnAliasDeleted);

            // These handlers are attached only after SetModel. Otherwise, filling the properties
            // from the model would save the report. BaseStatsRange and Expression also exist only
            // after SetModel.
            PropertyChanged += OnReportPropertyChanged;
            BaseStatsRange.Changed += OnBaseStatsRangeChanged;
            Expression.PropertyChanged += OnExpressionPropertyChanged;
        }
    }
}
