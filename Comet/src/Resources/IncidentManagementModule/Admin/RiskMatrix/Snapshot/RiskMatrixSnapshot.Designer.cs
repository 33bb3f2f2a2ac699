namespace Comet.Resources.IncidentManagementModule.Admin.RiskMatrix.Snapshot {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class RiskMatrixSnapshot {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal RiskMatrixSnapshot() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Comet.Resources.IncidentManagementModule.Admin.RiskMatrix.Snapshot.RiskMatrixSnapshot", typeof(RiskMatrixSnapshot).Assembly);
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
        
        internal static string Guidance {
            get {
                return ResourceManager.GetString("Guidance", resourceCulture);
            }
        }
        
        internal static string Likelihood {
            get {
                return ResourceManager.GetString("Likelihood", resourceCulture);
            }
        }
        
        internal static string MinimumAction {
            get {
                return ResourceManager.GetString("MinimumAction", resourceCulture);
            }
        }
        
        internal static string NoRAM {
            get {
                return ResourceManager.GetString("NoRAM", resourceCulture);
            }
        }
        
        internal static string Score {
            get {
                return ResourceManager.GetString("Score", resourceCulture);
            }
        }
        
        internal static string Severity {
            get {
                return ResourceManager.GetString("Severity", resourceCulture);
            }
        }
    }
}
