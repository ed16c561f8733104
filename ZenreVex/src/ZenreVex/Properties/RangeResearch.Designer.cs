namespace ZenreVex.Properties {
    
    
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс был автоматически создан при помощи StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX, а затем перезапустите ResGen
    // с параметром /str или заново постройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class RangeResearch {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal RangeResearch() {
        }

        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZenreVex.Properties.RangeResearch", typeof(RangeResearch).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string BuildingData {
            get {
                return ResourceManager.GetString("BuildingData", resourceCulture);
            }
        }
        
        public static string BuildingReportDotted {
            get {
                return ResourceManager.GetString("BuildingReportDotted", resourceCulture);
            }
        }
        
        public static string BuildReportOnlyOnCustomStat {
            get {
                return ResourceManager.GetString("BuildReportOnlyOnCustomStat", resourceCulture);
            }
        }
        
        public static string Built {
            get {
                return ResourceManager.GetString("Built", resourceCulture);
            }
        }
        
        public static string CalculatingStatistics {
            get {
                return ResourceManager.GetString("CalculatingStatistics", resourceCulture);
            }
        }
        
        public static string CreateReport {
            get {
                return ResourceManager.GetString("CreateReport", resourceCulture);
            }
        }
        
        public static string CustomMarker {
            get {
                return ResourceManager.GetString("CustomMarker", resourceCulture);
            }
        }
        
        public static string CustomStatsDescription {
            get {
                return ResourceManager.GetString("CustomStatsDescription", resourceCulture);
            }
        }
        
        public static string CustomStatsTitle {
            get {
                return ResourceManager.GetString("CustomStatsTitle", resourceCulture);
            }
        }
        
        public static string EmptyDatabaseMsg {
            get {
                return ResourceManager.GetString("EmptyDatabaseMsg", resourceCulture);
            }
        }
        
        public static string FindingPlayers {
            get {
                return ResourceManager.GetString("FindingPlayers", resourceCulture);
            }
        }
        
        public static string HandsProcessed {
            get {
                return ResourceManager.GetString("HandsProcessed", resourceCulture);
            }
        }
        
        public static string OpeningDotted {
            get {
                return ResourceManager.GetString("OpeningDotted", resourceCulture);
            }
        }
        
        public static string PlayersFound {
            get {
                return ResourceManager.GetString("PlayersFound", resourceCulture);
            }
        }
        
        public static string PlayersLoaded {
            get {
                return ResourceManager.GetString("PlayersLoaded", resourceCulture);
            }
        }
        
        public static string PlayersProcessed {
            get {
                return ResourceManager.GetString("PlayersProcessed", resourceCulture);
            }
        }
        
        public static string RangeResearchName {
            get {
                return ResourceManager.GetString("RangeResearchName", resourceCulture);
            }
        }
        
        public static string RebuildAll {
            get {
                return ResourceManager.GetString("RebuildAll", resourceCulture);
            }
        }
        
        public static string ReportName {
            get {
                return ResourceManager.GetString("ReportName", resourceCulture);
            }
        }
        
        public static string SavingResults {
            get {
                return ResourceManager.GetString("SavingResults", resourceCulture);
            }
        }
        
        public static string VerifyExpressoinMsg {
            get {
                return ResourceManager.GetString("VerifyExpressoinMsg", resourceCulture);
            }
        }
    }
}
