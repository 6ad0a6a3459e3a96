namespace CupsAndBalls {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("CupsAndBalls.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static System.Drawing.Bitmap action_play {
            get {
                object obj = ResourceManager.GetObject("action_play", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap action_stop {
            get {
                object obj = ResourceManager.GetObject("action_stop", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap CupsIcon {
            get {
                object obj = ResourceManager.GetObject("CupsIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string DefaultHeader {
            get {
                return ResourceManager.GetString("DefaultHeader", resourceCulture);
            }
        }
        
        internal static string EvaluationMessage {
            get {
                return ResourceManager.GetString("EvaluationMessage", resourceCulture);
            }
        }
        
        internal static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }
        
        internal static string NoOneWon {
            get {
                return ResourceManager.GetString("NoOneWon", resourceCulture);
            }
        }
        
        internal static string NoTextOrImageForPrize {
            get {
                return ResourceManager.GetString("NoTextOrImageForPrize", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap players {
            get {
                object obj = ResourceManager.GetObject("players", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string PlayersWonPrize {
            get {
                return ResourceManager.GetString("PlayersWonPrize", resourceCulture);
            }
        }
        
        internal static string PluginDescription {
            get {
                return ResourceManager.GetString("PluginDescription", resourceCulture);
            }
        }
        
        internal static string PluginName {
            get {
                return ResourceManager.GetString("PluginName", resourceCulture);
            }
        }
        
        internal static string RightWrong {
            get {
                return ResourceManager.GetString("RightWrong", resourceCulture);
            }
        }
        
        internal static string ShopURL {
            get {
                return ResourceManager.GetString("ShopURL", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap start {
            get {
                object obj = ResourceManager.GetObject("start", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string UnderWhichCup {
            get {
                return ResourceManager.GetString("UnderWhichCup", resourceCulture);
            }
        }
        
        internal static string Watch {
            get {
                return ResourceManager.GetString("Watch", resourceCulture);
            }
        }
        
        internal static string WinPrize {
            get {
                return ResourceManager.GetString("WinPrize", resourceCulture);
            }
        }
    }
}
