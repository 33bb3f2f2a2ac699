namespace Comet.Resources.IncidentManagementModule.RamUpdateDialog {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class RamUpdateModal {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal RamUpdateModal() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Comet.Resources.IncidentManagementModule.RamUpdateDialog.RamUpdateModal", typeof(RamUpdateModal).Assembly);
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
        
        internal static string Cancelled {
            get {
                return ResourceManager.GetString("Cancelled", resourceCulture);
            }
        }
        
        internal static string NotCompleted {
            get {
                return ResourceManager.GetString("NotCompleted", resourceCulture);
            }
        }
        
        internal static string ProceedWarning {
            get {
                return ResourceManager.GetString("ProceedWarning", resourceCulture);
            }
        }
        
        internal static string RAMNotUpdated {
            get {
                return ResourceManager.GetString("RAMNotUpdated", resourceCulture);
            }
        }
        
        internal static string RAMUpdated {
            get {
                return ResourceManager.GetString("RAMUpdated", resourceCulture);
            }
        }
        
        internal static string Statement {
            get {
                return ResourceManager.GetString("Statement", resourceCulture);
            }
        }
        
        internal static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        internal static string UpdatedMes {
            get {
                return ResourceManager.GetString("UpdatedMes", resourceCulture);
            }
        }
    }
}
