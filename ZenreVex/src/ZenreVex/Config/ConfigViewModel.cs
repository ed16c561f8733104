/*
 * Groups the view models of each configuration section and exposes each one as a bindable property
 * that announces replacement through RaisePropertyChanged. Save walks most sections in a fixed
 * order and asks each one to persist itself, while the two reset commands first ask for
 * confirmation in a message dialog and then restore a related group of sections to defaults.
 * Selecting the databases tab starts an asynchronous reload of the database list. Nothing in the
 * shown members creates the section view models, so any section that Save, a reset command or the
 * tab setter uses must be assigned first, or the call throws NullReferenceException.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.License;
using ZenreVex.Properties;

namespace ZenreVex.Config
{
    public partial class ConfigViewModel : ObservableObject
    {
        #region Variables
        /// <summary>
        /// One backing field per configuration section; each is read and written only through the
        /// matching property below, so a replacement reaches bound views.
        /// </summary>
        private ConfigHandViewViewModel           configHandView;
        private ConfigNotesViewModel              configNotes;
        private ConfigGameTypesViewModel          configGameTypes;
        private ConfigMaintainanceViewModel       maintainance;
        private ConfigDataViewGeneralViewModel    dataViewGeneral;
        private ConfigPopupDataViewViewModel      popupDataView;
        private ConfigHudDataViewViewModel        hudDataView;
        private ConfigPreflopDiagramViewModel     preflopDiagram;
        private ConfigPostflopDiagramViewModel    postflopDiagram;
        private ConfigAutoImportViewModel         autoImport;
        private ConfigHudGeneralViewModel         hudGeneral;
        private ConfigNotesIconViewModel          notesIcon;
        private ConfigStatsPopupGeneralViewModel  statsPopupGeneral;
        private ConfigBoardGroupsViewModel        boardGroups;
        private ConfigBetSizingViewModel          betSizings;
        private ConfigRoomsViewModel         rooms;
        private ConfigColorMarkersViewModel       colorMarkers;
        private ConfigDatabaseViewModel           database;
        private ConfigStatsBuildingViewModel      manualImport;
        private ConfigReplayerViewModel           replayer;
        private NavigationMenuViewModel           navigationMenu;
        private ConfigLogginViewModel             logging;
        private RegistrationDialogViewModel       registrationDialog;
        private ConfigPlayerAliasesViewModel aliases;
        private ConfigCurrenciesViewModel         currencies;
        private ConfigDatabasesViewModel          databases;
        private ConfigLanguagesViewModel          languages;
        private PurchasedPackagesViewModel        purchasedPackages;
        /// <summary>
        /// Backing field for the databases tab flag; it starts false, so no reload happens until
        /// the tab is selected.
        /// </summary>
        private bool isDatabasesTabSeleceted;
        private ICommand                          saveCommand;
        /// <summary>
        /// Starts true, so the screen reports itself as selected until something assigns false.
        /// </summary>
        private bool                              isSelected = true;


        #endregion

        #region Properties
        /// <summary>
        /// Each section property follows the same pattern: store the value, then raise
        /// PropertyChanged with a literal name that must match the property name exactly, or
        /// bindings to that property will not refresh.
        /// </summary>
        public ConfigHandViewViewModel ConfigHandView
        {
            get { return configHandView; }
            set { configHandView = value; RaisePropertyChanged("ConfigHandView"); }
        }
        public ConfigNotesViewModel ConfigNotes
        {
            get { return configNotes; }
            set { configNotes = value; RaisePropertyChanged("ConfigNotes"); }
        }
        public ConfigGameTypesViewModel ConfigGameTypes
        {
            get { return configGameTypes; }
            set { configGameTypes = value; RaisePropertyChanged("ConfigGameTypes"); }
        }
        public ConfigMaintainanceViewModel Maintainance
        {
            get { return maintainance; }
            set { maintainance = value; RaisePropertyChanged("Maintainance"); }
        }
        public ConfigDataViewGeneralViewModel DataViewGeneral
        {
            get { return dataViewGeneral; }
            set { dataViewGeneral = value; RaisePropertyChanged("DataViewGeneral"); }
        }
        public ConfigPopupDataViewViewModel PopupDataView
        {
            get { return popupDataView; }
            set { popupDataView = value; RaisePropertyChanged("PopupDataView"); }
        }
        public ConfigHudDataViewViewModel HudDataView
        {
            get { return hudDataView; }
            set { hudDataView = value; RaisePropertyChanged("HudDataView"); }
        }
        public ConfigPreflopDiagramViewModel PreflopDiagram
        {
            get { return preflopDiagram; }
            set { preflopDiagram = value; RaisePropertyChanged("PreflopDiagram"); }
        }
        public ConfigPostflopDiagramViewModel PostflopDiagram
        {
            get { return postflopDiagram; }
            set { postflopDiagram = value; RaisePropertyChanged("PostflopDiagram"); }
        }
        public ConfigAutoImportViewModel AutoImport
        {
            get { return autoImport; }
            set { autoImport = value; RaisePropertyChanged("AutoImport"); }
        }
        public ConfigHudGeneralViewModel HudGeneral
        {
            get { return hudGeneral; }
            set { hudGeneral = value; RaisePropertyChanged("HudGeneral"); }
        }
        public ConfigNotesIconViewModel NotesIcon
        {
            get { return notesIcon; }
            set { notesIcon = value; RaisePropertyChanged("NotesIcon"); }
        }
        public ConfigStatsPopupGeneralViewModel StatsPopupGeneral
        {
            get { return statsPopupGeneral; }
            set { statsPopupGeneral = value; RaisePropertyChanged("StatsPopupGeneral"); }
        }
        public ConfigBoardGroupsViewModel BoardGroups
        {
            get { return boardGroups; }
            set { boardGroups = value; RaisePropertyChanged("BoardGroups"); }
        }
        public ConfigBetSizingViewModel BetSizings
        {
            get { return betSizings; }
            set { betSizings = value; RaisePropertyChanged("BetSizings"); }
        }
        public ConfigRoomsViewModel Rooms
        {
            get { return rooms; }
            set { rooms = value; RaisePropertyChanged("Rooms"); }
        }
        public ConfigColorMarkersViewModel ColorMarkers
        {
            get { return colorMarkers; }
            set { colorMarkers = value; RaisePropertyChanged("ColorMarkers"); }
        }
        public ConfigDatabaseViewModel Database
        {
            get { return database; }
            set { database = value; RaisePropertyChanged("Database"); }
        }
        public ConfigStatsBuildingViewModel ManualImport
        {
            get { return manualImport; }
            set { manualImport = value; RaisePropertyChanged("ManualImport"); }
        }
        public ConfigReplayerViewModel Replayer
        {
            get { return replayer; }
            set { replayer = value; RaisePropertyChanged("Replayer"); }
        }
        public NavigationMenuViewModel NavigationMenu
        {
            get { return navigationMenu; }
            set { navigationMenu = value; RaisePropertyChanged("NavigationMenu"); }
        }
        public ConfigLogginViewModel Logging
        {
            get { return logging; }
            set { logging = value; RaisePropertyChanged("Logging"); }
        }
        public RegistrationDialogViewModel RegistrationDialog
        {
            get { return registrationDialog; }
            set { registrationDialog = value; RaisePropertyChanged("RegistrationDialog"); }
        }
        public ConfigPlayerAliasesViewModel Aliases
        {
            get { return aliases; }
            set { aliases = value; RaisePropertyChanged("Aliases"); }
        }
        public ConfigCurrenciesViewModel Currencies
        {
            get { return currencies; }
            set { currencies = value; RaisePropertyChanged("Currencies"); }
        }
        public ConfigDatabasesViewModel Databases
        {
            get { return databases; }
            set { databases = value; RaisePropertyChanged("Databases"); }
        }
        public ConfigLanguagesViewModel Languages
        {
            get { return languages; }
            set { languages = value; RaisePropertyChanged("Languages"); }
        }
        public PurchasedPackagesViewModel PurchasedPackages
        {
            get { return purchasedPackages; }
            set { purchasedPackages = value; RaisePropertyChanged("PurchasedPackages"); }
        }
        /// <summary>
        /// Auto-property with no change notification, so a binding sees only the value present when
        /// it first reads it or re-reads it.
        /// </summary>
        public ThemeSwitcherViewModel ThemeSwitcher { get; set; }
        /// <summary>
        /// Bound to the databases tab's selection state; selecting the tab is what refreshes the
        /// cloud state of the databases table.
        /// </summary>
        public bool IsDatabasesTabSeleceted
        {
            get { return isDatabasesTabSeleceted; }
            set
            {
                isDatabasesTabSeleceted = value;
                RaisePropertyChanged("IsDatabasesTabSeleceted");

                // Runs on every assignment of true, even when the flag was already true, so each
                // reselection starts another reload; assigning false does nothing more than
                // notify.
                if (value)
                {
                    ForceRefreshCloudStatesInTableView();
                }
            }
        }
        /// <summary>
        /// Unlike the section properties, this setter raises no PropertyChanged, so bound views are
        /// not told when the value changes.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; }
        }

        #endregion

        #region Commands
        /// <summary>
        /// Plain get and set with no notification; the command instance comes from outside the
        /// shown members, and the getter returns null until it is assigned.
        /// </summary>
        public ICommand SaveCommand
        {
            get { return saveCommand; }
            set { saveCommand = value; }
        }
        /// <summary>
        /// Expression-bodied, so every read builds a new RelayCommand; each binding gets its own
        /// instance, all pointing at the same handler.
        /// </summary>
        public ICommand ResetToDefaultDataViewGeneralCommand => new RelayCommand(OnResetToDefaultDataViewGeneralCommand);
        public ICommand ResetToDefaultHudGeneralCommand => new RelayCommand(OnResetToDefaultHudGeneralCommand);

        #endregion

        #region Private methods
        /// <summary>
        /// Persists the sections one after another and stops at the first exception, so sections
        /// later in the list keep their unsaved changes if an earlier one throws. Maintainance,
        /// Database, Databases, NavigationMenu, RegistrationDialog, PurchasedPackages and
        /// ThemeSwitcher are not included.
        /// </summary>
        private void Save()
        {
            ConfigHandView.SaveIfChanged();
            ConfigNotes.SaveIfChanged();
            ConfigGameTypes.SaveIfChanged();
            DataViewGeneral.SaveIfChanged();

            PopupDataView.SaveIfChanged();
            HudDataView.SaveIfChanged();
            PreflopDiagram.SaveIfChanged();
            PostflopDiagram.SaveIfChanged();

            AutoImport.SaveIfChanged();
            HudGeneral.SaveIfChanged();
            NotesIcon.SaveIfChanged();
            StatsPopupGeneral.SaveIfChanged();
            BoardGroups.SaveIfChanged();
            BetSizings.SaveIfChanged();
            Rooms.SaveIfChanged();
            ColorMarkers.SaveIfChanged();

            ManualImport.SaveIfChanged();
            Replayer.SaveIfChanged();
            Logging.SaveIfChanged();
            // Aliases is the only section here that calls Save rather than SaveIfChanged, so it
            // writes on every call whether or not anything changed.
            Aliases.Save();
            Currencies.SaveIfChanged();
            Languages.SaveIfChanged();
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Resets the three data view sections together. The dialog offers Yes, No and Cancel, and
        /// only Yes goes on to reset, so No and Cancel leave every section untouched.
        /// </summary>
        private void OnResetToDefaultDataViewGeneralCommand()
        {
            if (Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog(Properties.Common.AreYouSure, false) == System.Windows.MessageBoxResult.Yes)
            {
                // The order is general settings first, then the HUD and popup data views; if one
                // reset throws, the sections after it keep their current values.
                DataViewGeneral.ResetToDefault();
                HudDataView.ResetToDefault();
                PopupDataView.ResetToDefault();
            }
        }
        /// <summary>
        /// Resets the HUD group behind the same Yes-only confirmation. HudDataView is also reset by
        /// the data view command, so either command discards its changes.
        /// </summary>
        private void OnResetToDefaultHudGeneralCommand()
        {
            if (Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog(Properties.Common.AreYouSure, false) == System.Windows.MessageBoxResult.Yes)
            {
                HudGeneral.ResetToDefault();
                HudDataView.ResetToDefault();
                NotesIcon.ResetToDefault();
            }
        }
        /// <summary>
        /// Async void, so the tab setter returns before Load finishes, and an exception from Load
        /// is not passed back to the setter's caller. Fast repeated selections can leave several
        /// loads running at once.
        /// </summary>
        private async void ForceRefreshCloudStatesInTableView()
        {
            await Databases.Load();
        }

        #endregion
    }
}
