namespace Comet.Resources.InvestigateModule.Investigation.ReviewAndAction {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ReviewAndAction {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ReviewAndAction() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Comet.Resources.InvestigateModule.Investigation.ReviewAndAction.ReviewAndAction", typeof(ReviewAndAction).Assembly);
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
        
        internal static string ActionName {
            get {
                return ResourceManager.GetString("ActionName", resourceCulture);
            }
        }
        
        internal static string AddAction {
            get {
                return ResourceManager.GetString("AddAction", resourceCulture);
            }
        }
        
        internal static string CometFactorNumber {
            get {
                return ResourceManager.GetString("CometFactorNumber", resourceCulture);
            }
        }
        
        internal static string DeleteAction {
            get {
                return ResourceManager.GetString("DeleteAction", resourceCulture);
            }
        }
        
        internal static string DeleteActionMes {
            get {
                return ResourceManager.GetString("DeleteActionMes", resourceCulture);
            }
        }
        
        internal static string EditAction {
            get {
                return ResourceManager.GetString("EditAction", resourceCulture);
            }
        }
        
        internal static string FailureStage {
            get {
                return ResourceManager.GetString("FailureStage", resourceCulture);
            }
        }
        
        internal static string HighImpactPIFIdentified {
            get {
                return ResourceManager.GetString("HighImpactPIFIdentified", resourceCulture);
            }
        }
        
        internal static string HumanFactorAnalysis {
            get {
                return ResourceManager.GetString("HumanFactorAnalysis", resourceCulture);
            }
        }
        
        internal static string Justification {
            get {
                return ResourceManager.GetString("Justification", resourceCulture);
            }
        }
        
        internal static string NoRootCauses {
            get {
                return ResourceManager.GetString("NoRootCauses", resourceCulture);
            }
        }
        
        internal static string PleaseAddAction {
            get {
                return ResourceManager.GetString("PleaseAddAction", resourceCulture);
            }
        }
        
        internal static string PleaseProvideJustification {
            get {
                return ResourceManager.GetString("PleaseProvideJustification", resourceCulture);
            }
        }
        
        internal static string RemoveAction {
            get {
                return ResourceManager.GetString("RemoveAction", resourceCulture);
            }
        }
        
        internal static string RemoveActionMes {
            get {
                return ResourceManager.GetString("RemoveActionMes", resourceCulture);
            }
        }
        
        internal static string RootCause {
            get {
                return ResourceManager.GetString("RootCause", resourceCulture);
            }
        }
        
        internal static string RootCauseEvidence {
            get {
                return ResourceManager.GetString("RootCauseEvidence", resourceCulture);
            }
        }
        
        internal static string RootCauseNotFound {
            get {
                return ResourceManager.GetString("RootCauseNotFound", resourceCulture);
            }
        }
        
        internal static string SelectPreviouslyCreatedAction {
            get {
                return ResourceManager.GetString("SelectPreviouslyCreatedAction", resourceCulture);
            }
        }
        
        internal static string SupportingEvidence {
            get {
                return ResourceManager.GetString("SupportingEvidence", resourceCulture);
            }
        }
    }
}
