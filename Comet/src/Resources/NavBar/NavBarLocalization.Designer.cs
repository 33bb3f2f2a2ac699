namespace Comet.Resources.NavBar {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class NavBarLocalization {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal NavBarLocalization() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Comet.Resources.NavBar.NavBarLocalization", typeof(NavBarLocalization).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ActionTracker {
            get {
                return ResourceManager.GetString("ActionTracker", resourceCulture);
            }
        }
        
        internal static string Assured {
            get {
                return ResourceManager.GetString("Assured", resourceCulture);
            }
        }
        
        internal static string IncidentManagement {
            get {
                return ResourceManager.GetString("IncidentManagement", resourceCulture);
            }
        }
        
        internal static string Investigate {
            get {
                return ResourceManager.GetString("Investigate", resourceCulture);
            }
        }
        
        internal static string ReleaseNoteVersion {
            get {
                return ResourceManager.GetString("ReleaseNoteVersion", resourceCulture);
            }
        }
        
        internal static string ReleaseNotification {
            get {
                return ResourceManager.GetString("ReleaseNotification", resourceCulture);
            }
        }
        
        internal static string SafetySignals {
            get {
                return ResourceManager.GetString("SafetySignals", resourceCulture);
            }
        }
        
        internal static string SupplyChain {
            get {
                return ResourceManager.GetString("SupplyChain", resourceCulture);
            }
        }
    }
}
