namespace Comet.Resources.InvestigateModule.Investigation.RootCauseAnalysis {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class RootCauseAnalysis {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal RootCauseAnalysis() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Comet.Resources.InvestigateModule.Investigation.RootCauseAnalysis.RootCauseAnalysis", typeof(RootCauseAnalysis).Assembly);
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
        
        internal static string DeleteRootCauses {
            get {
                return ResourceManager.GetString("DeleteRootCauses", resourceCulture);
            }
        }
        
        internal static string DeleteRootCausesMes {
            get {
                return ResourceManager.GetString("DeleteRootCausesMes", resourceCulture);
            }
        }
        
        internal static string GoEquipment {
            get {
                return ResourceManager.GetString("GoEquipment", resourceCulture);
            }
        }
        
        internal static string GoManagement {
            get {
                return ResourceManager.GetString("GoManagement", resourceCulture);
            }
        }
        
        internal static string GoNextCometFactor {
            get {
                return ResourceManager.GetString("GoNextCometFactor", resourceCulture);
            }
        }
        
        internal static string GoOperatingEnvironment {
            get {
                return ResourceManager.GetString("GoOperatingEnvironment", resourceCulture);
            }
        }
        
        internal static string GoRootCauseReview {
            get {
                return ResourceManager.GetString("GoRootCauseReview", resourceCulture);
            }
        }
        
        internal static string GoTraining {
            get {
                return ResourceManager.GetString("GoTraining", resourceCulture);
            }
        }
    }
}
