namespace Comet.Resources.InvestigateModule.Admin.Changes {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Changes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Changes() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Comet.Resources.InvestigateModule.Admin.Changes.Changes", typeof(Changes).Assembly);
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
        
        internal static string AddChanges {
            get {
                return ResourceManager.GetString("AddChanges", resourceCulture);
            }
        }
        
        internal static string Category {
            get {
                return ResourceManager.GetString("Category", resourceCulture);
            }
        }
        
        internal static string ChangesName {
            get {
                return ResourceManager.GetString("ChangesName", resourceCulture);
            }
        }
        
        internal static string CreateChange {
            get {
                return ResourceManager.GetString("CreateChange", resourceCulture);
            }
        }
        
        internal static string EditChanges {
            get {
                return ResourceManager.GetString("EditChanges", resourceCulture);
            }
        }
        
        internal static string WarningQuestion {
            get {
                return ResourceManager.GetString("WarningQuestion", resourceCulture);
            }
        }
    }
}
