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
    public class HandPlot {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal HandPlot() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZenreVex.Properties.HandPlot", typeof(HandPlot).Assembly);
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

        public static string AndIsAllIn {
            get {
                return ResourceManager.GetString("AndIsAllIn", resourceCulture);
            }
        }
        
        public static string Bets {
            get {
                return ResourceManager.GetString("Bets", resourceCulture);
            }
        }
        
        public static string Calls {
            get {
                return ResourceManager.GetString("Calls", resourceCulture);
            }
        }
        
        public static string Checks {
            get {
                return ResourceManager.GetString("Checks", resourceCulture);
            }
        }
        
        public static string Flop {
            get {
                return ResourceManager.GetString("Flop", resourceCulture);
            }
        }
        
        public static string Flush {
            get {
                return ResourceManager.GetString("Flush", resourceCulture);
            }
        }
        
        public static string Fold {
            get {
                return ResourceManager.GetString("Fold", resourceCulture);
            }
        }
        
        public static string Folds {
            get {
                return ResourceManager.GetString("Folds", resourceCulture);
            }
        }
        
        public static string Fullhouse {
            get {
                return ResourceManager.GetString("Fullhouse", resourceCulture);
            }
        }
        
        public static string Hero {
            get {
                return ResourceManager.GetString("Hero", resourceCulture);
            }
        }
        
        public static string HideNicknames {
            get {
                return ResourceManager.GetString("HideNicknames", resourceCulture);
            }
        }
        
        public static string Highcard {
            get {
                return ResourceManager.GetString("Highcard", resourceCulture);
            }
        }
        
        public static string Lost {
            get {
                return ResourceManager.GetString("Lost", resourceCulture);
            }
        }
        
        public static string Pair {
            get {
                return ResourceManager.GetString("Pair", resourceCulture);
            }
        }
        
        public static string Player {
            get {
                return ResourceManager.GetString("Player", resourceCulture);
            }
        }
        
        public static string PlayerOn {
            get {
                return ResourceManager.GetString("PlayerOn", resourceCulture);
            }
        }
        
        public static string Players {
            get {
                return ResourceManager.GetString("Players", resourceCulture);
            }
        }
        
        public static string Preflop {
            get {
                return ResourceManager.GetString("Preflop", resourceCulture);
            }
        }
        
        public static string Quads {
            get {
                return ResourceManager.GetString("Quads", resourceCulture);
            }
        }
        
        public static string Raises {
            get {
                return ResourceManager.GetString("Raises", resourceCulture);
            }
        }
        
        public static string RaisesTo {
            get {
                return ResourceManager.GetString("RaisesTo", resourceCulture);
            }
        }

        public static string Result {
            get {
                return ResourceManager.GetString("Result", resourceCulture);
            }
        }

        public static string River {
            get {
                return ResourceManager.GetString("River", resourceCulture);
            }
        }

        public static string ShowActionInBb {
            get {
                return ResourceManager.GetString("ShowActionInBb", resourceCulture);
            }
        }
        
        public static string ShowBetSizing {
            get {
                return ResourceManager.GetString("ShowBetSizing", resourceCulture);
            }
        }
        
        public static string Showdown {
            get {
                return ResourceManager.GetString("Showdown", resourceCulture);
            }
        }
        
        public static string ShowNicknames {
            get {
                return ResourceManager.GetString("ShowNicknames", resourceCulture);
            }
        }
        
        public static string ShowStats {
            get {
                return ResourceManager.GetString("ShowStats", resourceCulture);
            }
        }
        
        public static string Straight {
            get {
                return ResourceManager.GetString("Straight", resourceCulture);
            }
        }
        
        public static string Straightflush {
            get {
                return ResourceManager.GetString("Straightflush", resourceCulture);
            }
        }
        
        public static string Threeofakind {
            get {
                return ResourceManager.GetString("Threeofakind", resourceCulture);
            }
        }
        
        public static string Turn {
            get {
                return ResourceManager.GetString("Turn", resourceCulture);
            }
        }
        
        public static string Twopairs {
            get {
                return ResourceManager.GetString("Twopairs", resourceCulture);
            }
        }
        
        public static string Won {
            get {
                return ResourceManager.GetString("Won", resourceCulture);
            }
        }
    }
}
