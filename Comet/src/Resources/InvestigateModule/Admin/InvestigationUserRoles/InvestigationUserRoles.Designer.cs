namespace Comet.Resources.InvestigateModule.Admin.InvestigationUserRoles {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class InvestigationUserRoles {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal InvestigationUserRoles() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Comet.Resources.InvestigateModule.Admin.InvestigationUserRoles.InvestigationUserRoles", typeof(InvestigationUserRoles).Assembly);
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
        
        internal static string AddNewInvestigationRole {
            get {
                return ResourceManager.GetString("AddNewInvestigationRole", resourceCulture);
            }
        }
        
        internal static string CreateInvestigationRole {
            get {
                return ResourceManager.GetString("CreateInvestigationRole", resourceCulture);
            }
        }
        
        internal static string DeleteInvestigationRole {
            get {
                return ResourceManager.GetString("DeleteInvestigationRole", resourceCulture);
            }
        }
        
        internal static string DeleteInvestigationRoleMes {
            get {
                return ResourceManager.GetString("DeleteInvestigationRoleMes", resourceCulture);
            }
        }
        
        internal static string EditInvestigationRole {
            get {
                return ResourceManager.GetString("EditInvestigationRole", resourceCulture);
            }
        }
        
        internal static string InvestigationRole {
            get {
                return ResourceManager.GetString("InvestigationRole", resourceCulture);
            }
        }
        
        internal static string InvestigationUserRolesName {
            get {
                return ResourceManager.GetString("InvestigationUserRolesName", resourceCulture);
            }
        }
        
        internal static string Lead {
            get {
                return ResourceManager.GetString("Lead", resourceCulture);
            }
        }
        
        internal static string RoleName {
            get {
                return ResourceManager.GetString("RoleName", resourceCulture);
            }
        }
    }
}
