namespace ZenreVex.Config.Property {
    /// <summary>
    ///   A strongly-typed resource class: the texts of the settings that ConfigAutoView shows, by the settings' field names
    ///   (and their tooltips, by the name with "Description").
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class TextProperty {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal TextProperty() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZenreVex.Config.Property.TextProperty", typeof(TextProperty).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>Looks up a localized string similar to Log the HUD's work.</summary>
        public static string EnableHudLogging {
            get {
                return ResourceManager.GetString("EnableHudLogging", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Log the auto import's work.</summary>
        public static string EnableAutoImportLogging {
            get {
                return ResourceManager.GetString("EnableAutoImportLogging", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Log the database queries.</summary>
        public static string EnableDatabaseLogging {
            get {
                return ResourceManager.GetString("EnableDatabaseLogging", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Log the PokerMaster client's work.</summary>
        public static string IsPokerMasterLoggingEnabled {
            get {
                return ResourceManager.GetString("IsPokerMasterLoggingEnabled", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Hero's auto stats: the table is taken as fish when one regular is left.</summary>
        public static string AutoHeroIsFishOr1RegLeft {
            get {
                return ResourceManager.GetString("AutoHeroIsFishOr1RegLeft", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Longest break within a session, minutes.</summary>
        public static string MaxBreakDuringSessionMin {
            get {
                return ResourceManager.GetString("MaxBreakDuringSessionMin", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Hands played after a longer break start a new session.</summary>
        public static string MaxBreakDuringSessionMinDescription {
            get {
                return ResourceManager.GetString("MaxBreakDuringSessionMinDescription", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Exclude play money hands from the statistics.</summary>
        public static string ExcludePlayMoneyHandsFromStats {
            get {
                return ResourceManager.GetString("ExcludePlayMoneyHandsFromStats", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Show the opponents' cards.</summary>
        public static string ShowOpponentsCards {
            get {
                return ResourceManager.GetString("ShowOpponentsCards", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Show amounts in big blinds.</summary>
        public static string ShowBbsInsteadOfAmounts {
            get {
                return ResourceManager.GetString("ShowBbsInsteadOfAmounts", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Interval between actions in auto play, ms.</summary>
        public static string AutoPlayActionIntervalMs {
            get {
                return ResourceManager.GetString("AutoPlayActionIntervalMs", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Show hero's cards.</summary>
        public static string ShowHerosCards {
            get {
                return ResourceManager.GetString("ShowHerosCards", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Synchronize the HUD with the real game.</summary>
        public static string SynscronizeHUDWithRealGame {
            get {
                return ResourceManager.GetString("SynscronizeHUDWithRealGame", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Replayer always on top.</summary>
        public static string ReplayerAlwaysOnTop {
            get {
                return ResourceManager.GetString("ReplayerAlwaysOnTop", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Vertical diagram.</summary>
        public static string IsVertical {
            get {
                return ResourceManager.GetString("IsVertical", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Show percents.</summary>
        public static string ShowPercents {
            get {
                return ResourceManager.GetString("ShowPercents", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Show the hands count.</summary>
        public static string ShowHandsCount {
            get {
                return ResourceManager.GetString("ShowHandsCount", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Show the weak hands' percent.</summary>
        public static string ShowWeakHandsPercent {
            get {
                return ResourceManager.GetString("ShowWeakHandsPercent", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Indicators of equal sizes.</summary>
        public static string IndicatorsHasEqualSizes {
            get {
                return ResourceManager.GetString("IndicatorsHasEqualSizes", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Divide the values by WTSD.</summary>
        public static string DivideValuesByWtsd {
            get {
                return ResourceManager.GetString("DivideValuesByWtsd", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Font size of the hands count.</summary>
        public static string HandsCountFontSize {
            get {
                return ResourceManager.GetString("HandsCountFontSize", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Font size of the weak hands' percent.</summary>
        public static string WeakHandsPercentFontSize {
            get {
                return ResourceManager.GetString("WeakHandsPercentFontSize", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Range research: exclude hands that faced a bet or raise.</summary>
        public static string ExcludeIfFacedRaiseOrBetInRangeResearch {
            get {
                return ResourceManager.GetString("ExcludeIfFacedRaiseOrBetInRangeResearch", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to HUD popups: exclude hands that faced a bet or raise.</summary>
        public static string ExcludeIfFacedRaiseOrBetInHudPopups {
            get {
                return ResourceManager.GetString("ExcludeIfFacedRaiseOrBetInHudPopups", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Least height of a cell in the HUD.</summary>
        public static string MinHeightPerCellInHud {
            get {
                return ResourceManager.GetString("MinHeightPerCellInHud", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Least height of a cell in a popup.</summary>
        public static string MinHeightPerCellInPopup {
            get {
                return ResourceManager.GetString("MinHeightPerCellInPopup", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Show the notes icon only for hands with a showdown.</summary>
        public static string ToShowOnlyWithShowdown {
            get {
                return ResourceManager.GetString("ToShowOnlyWithShowdown", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Least pot to show the notes icon, bb.</summary>
        public static string MinPotSizeToShowInBB {
            get {
                return ResourceManager.GetString("MinPotSizeToShowInBB", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Largest value shown with one decimal.</summary>
        public static string MaxValueToDisplayOneDecimal {
            get {
                return ResourceManager.GetString("MaxValueToDisplayOneDecimal", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Display 99 instead of 100.</summary>
        public static string Display99InsteadOf100 {
            get {
                return ResourceManager.GetString("Display99InsteadOf100", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Font size of the opportunities.</summary>
        public static string OppsFontSize {
            get {
                return ResourceManager.GetString("OppsFontSize", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Color of the opportunities.</summary>
        public static string OppsForegroundBrush {
            get {
                return ResourceManager.GetString("OppsForegroundBrush", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Show the opportunities up to this count.</summary>
        public static string MaxOppsToShowOpps {
            get {
                return ResourceManager.GetString("MaxOppsToShowOpps", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Opportunities in brackets.</summary>
        public static string IsOpportunitiesInScopes {
            get {
                return ResourceManager.GetString("IsOpportunitiesInScopes", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Opacity of a stat with a small sample.</summary>
        public static string StatOpacityInCaseOfSmallSample {
            get {
                return ResourceManager.GetString("StatOpacityInCaseOfSmallSample", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to A sample is small up to this count of opportunities.</summary>
        public static string MaxOppsToEnableStatOpacity {
            get {
                return ResourceManager.GetString("MaxOppsToEnableStatOpacity", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Show the opportunities.</summary>
        public static string ShowOpportunities {
            get {
                return ResourceManager.GetString("ShowOpportunities", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Show the stats against hero.</summary>
        public static string ShowAutoVsHero {
            get {
                return ResourceManager.GetString("ShowAutoVsHero", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Least opportunities to show the stats against hero.</summary>
        public static string MinOppsToShowAutoVsHero {
            get {
                return ResourceManager.GetString("MinOppsToShowAutoVsHero", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Least opportunities to put the stats against hero in place of the general ones.</summary>
        public static string MinOppsToSubstituteByAutoVsHero {
            get {
                return ResourceManager.GetString("MinOppsToSubstituteByAutoVsHero", resourceCulture);
            }
        }

        /// <summary>Looks up a localized string similar to Add a leading zero to single digit stats.</summary>
        public static string AddLeadingZeroToSingleDigitStats {
            get {
                return ResourceManager.GetString("AddLeadingZeroToSingleDigitStats", resourceCulture);
            }
        }
    }
}
