namespace Clock.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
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
                    resourceMan = new global::System.Resources.ResourceManager("Clock.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        
        internal static System.Drawing.Bitmap action_play {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("action_play", resourceCulture))); }
        }
        
        internal static System.Drawing.Bitmap action_stop {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("action_stop", resourceCulture))); }
        }
        
        internal static System.Drawing.Bitmap clock {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("clock", resourceCulture))); }
        }
        
        internal static string PluginDescription {
            get { return ResourceManager.GetString("PluginDescription", resourceCulture); }
        }
        
        internal static string PluginName {
            get { return ResourceManager.GetString("PluginName", resourceCulture); }
        }
    }
}
