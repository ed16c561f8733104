/*
 * Builds the settings window's view model by creating all its page view models in the constructor,
 * most of them wrapping the singleton settings object of their area, so building it reads each of
 * those areas. It also builds the navigation menu, the purchased packages list, a theme switcher
 * and the save command.
 */
using System.Linq;
using System.Windows.Media;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.License;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    public partial class ConfigViewModel
    {
        /// <summary>The settings window's pages, each over its saved settings, and the theme's colours to switch to;
        /// SaveCommand saves the pages whose settings changed.</summary>
        public ConfigViewModel()
        {
            ConfigHandView = new ConfigHandViewViewModel(Config.ConfigHandView.I);
            ConfigNotes = new ConfigNotesViewModel(DataView.ConfigNotes.I);
            ConfigGameTypes = new ConfigGameTypesViewModel(Model.ConfigGameTypes.I);
            // Maintainance, Database, Aliases and Databases are built without a settings object
            // and obtain their data themselves.
            Maintainance = new ConfigMaintainanceViewModel();
            DataViewGeneral = new ConfigDataViewGeneralViewModel(ConfigDataViewGeneral.I);
            PopupDataView = new ConfigPopupDataViewViewModel(ConfigPopupDataView.I);
            HudDataView = new ConfigHudDataViewViewModel(ConfigHudDataView.I);
            PreflopDiagram = new ConfigPreflopDiagramViewModel(ConfigPreflopDiagram.I);
            PostflopDiagram = new ConfigPostflopDiagramViewModel(ConfigPostflopDiagram.I);
            AutoImport = new ConfigAutoImportViewModel(ConfigAutoImport.I);
            HudGeneral = new ConfigHudGeneralViewModel(ConfigHudGeneral.I);
            NotesIcon = new ConfigNotesIconViewModel(ConfigNotesIcon.I);
            StatsPopupGeneral = new ConfigStatsPopupGeneralViewModel(ConfigStatsPopupGeneral.I);
            BoardGroups = new ConfigBoardGroupsViewModel(ConfigBoardGroups.I);
            BetSizings = new ConfigBetSizingViewModel(ConfigBetSizing.I);
            Rooms = new ConfigRoomsViewModel(ConfigRooms.I);
            ColorMarkers = new ConfigColorMarkersViewModel(ConfigColorMarkers.I);
            Database = new ConfigDatabaseViewModel();
            ManualImport = new ConfigStatsBuildingViewModel(ConfigStatsBuilding.I);
            Replayer = new ConfigReplayerViewModel(ConfigReplayer.I);
            // The menu title is the resource text with its trailing dots cut off, so a text such
            // as "Settings..." becomes "Settings".
            NavigationMenu = new NavigationMenuViewModel(Properties.Common.SettingsWraped.TrimEnd('.'));
            Logging = new ConfigLogginViewModel(ConfigLogging.I);
            Aliases = new ConfigPlayerAliasesViewModel();
            Currencies = new ConfigCurrenciesViewModel(ConfigCurrencies.I);
            Databases = new ConfigDatabasesViewModel();
            Languages = new ConfigLanguagesViewModel(ConfigLanguage.I);
            // ToList materializes the package info once, so the page holds a fixed list.
            PurchasedPackages = new PurchasedPackagesViewModel(LicenseProvider.GetPurchasedPacksInfo().ToList());
            // Reflection over the public properties of System.Windows.Media.Colors yields names
            // such as "Red", which ThemeSwitchHelper accepts as colours.
            var namedColors = typeof(Colors).GetProperties().Select(p => p.Name).ToList(); // as the colour picker dialog offers them
            // Both pickers share one name list.
            ThemeSwitcher = new ThemeSwitcherViewModel { AvailablePrimaryColors = namedColors, AvailableAccentColors = namedColors };
            SaveCommand = new RelayCommand(Save);
        }
    }
}
