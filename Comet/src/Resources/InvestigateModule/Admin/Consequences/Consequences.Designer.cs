namespace Comet.Resources.InvestigateModule.Admin.Consequences {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Consequences {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Consequences() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Comet.Resources.InvestigateModule.Admin.Consequences.Consequences", typeof(Consequences).Assembly);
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
        
        internal static string AddConsequence {
            get {
                return ResourceManager.GetString("AddConsequence", resourceCulture);
            }
        }
        
        internal static string Columns {
            get {
                return ResourceManager.GetString("Columns", resourceCulture);
            }
        }
        
        internal static string ConsequencesName {
            get {
                return ResourceManager.GetString("ConsequencesName", resourceCulture);
            }
        }
        
        internal static string CreateConsequence {
            get {
                return ResourceManager.GetString("CreateConsequence", resourceCulture);
            }
        }
        
        internal static string DeleteConsequence {
            get {
                return ResourceManager.GetString("DeleteConsequence", resourceCulture);
            }
        }
        
        internal static string DeleteConsequenceMes {
            get {
                return ResourceManager.GetString("DeleteConsequenceMes", resourceCulture);
            }
        }
        
        internal static string EditConsequence {
            get {
                return ResourceManager.GetString("EditConsequence", resourceCulture);
            }
        }
    }
}
