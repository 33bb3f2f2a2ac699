namespace Comet.Resources.InvestigateModule.Admin.Hazards {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Hazards {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Hazards() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Comet.Resources.InvestigateModule.Admin.Hazards.Hazards", typeof(Hazards).Assembly);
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
        
        internal static string Actions {
            get {
                return ResourceManager.GetString("Actions", resourceCulture);
            }
        }
        
        internal static string AddHazard {
            get {
                return ResourceManager.GetString("AddHazard", resourceCulture);
            }
        }
        
        internal static string CreateHazard {
            get {
                return ResourceManager.GetString("CreateHazard", resourceCulture);
            }
        }
        
        internal static string DeleteHazard {
            get {
                return ResourceManager.GetString("DeleteHazard", resourceCulture);
            }
        }
        
        internal static string DeleteHazardMes {
            get {
                return ResourceManager.GetString("DeleteHazardMes", resourceCulture);
            }
        }
        
        internal static string EditHazard {
            get {
                return ResourceManager.GetString("EditHazard", resourceCulture);
            }
        }
        
        internal static string HazardName {
            get {
                return ResourceManager.GetString("HazardName", resourceCulture);
            }
        }
        
        internal static string HazardsName {
            get {
                return ResourceManager.GetString("HazardsName", resourceCulture);
            }
        }
        
        internal static string IncidentType {
            get {
                return ResourceManager.GetString("IncidentType", resourceCulture);
            }
        }
        
        internal static string IncidentTypes {
            get {
                return ResourceManager.GetString("IncidentTypes", resourceCulture);
            }
        }
    }
}
