namespace Comet.Resources.Help {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Help {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Help() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Comet.Resources.Help.Help", typeof(Help).Assembly);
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
        
        internal static string AssuredDocuments {
            get {
                return ResourceManager.GetString("AssuredDocuments", resourceCulture);
            }
        }
        
        internal static string AssuredVideos {
            get {
                return ResourceManager.GetString("AssuredVideos", resourceCulture);
            }
        }
        
        internal static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        internal static string EmailAddress {
            get {
                return ResourceManager.GetString("EmailAddress", resourceCulture);
            }
        }
        
        internal static string GlossaryTerms {
            get {
                return ResourceManager.GetString("GlossaryTerms", resourceCulture);
            }
        }
        
        internal static string HelpDeskContacts {
            get {
                return ResourceManager.GetString("HelpDeskContacts", resourceCulture);
            }
        }
        
        internal static string InvestigationDocuments {
            get {
                return ResourceManager.GetString("InvestigationDocuments", resourceCulture);
            }
        }
        
        internal static string InvestigationVideos {
            get {
                return ResourceManager.GetString("InvestigationVideos", resourceCulture);
            }
        }
        
        internal static string PhoneNumber {
            get {
                return ResourceManager.GetString("PhoneNumber", resourceCulture);
            }
        }
        
        internal static string Term {
            get {
                return ResourceManager.GetString("Term", resourceCulture);
            }
        }
    }
}
