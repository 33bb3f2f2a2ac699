namespace Comet.Resources.InvestigateModule.Investigation.ReviewAndActionLite {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ReviewAndActionLite {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ReviewAndActionLite() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Comet.Resources.InvestigateModule.Investigation.ReviewAndActionLite.ReviewAndActionLite", typeof(ReviewAndActionLite).Assembly);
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
        
        internal static string AddPreventiveActions {
            get {
                return ResourceManager.GetString("AddPreventiveActions", resourceCulture);
            }
        }
        
        internal static string BackDiscoverAndAnalyse {
            get {
                return ResourceManager.GetString("BackDiscoverAndAnalyse", resourceCulture);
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
        
        internal static string EnsureSelectedEvaluated {
            get {
                return ResourceManager.GetString("EnsureSelectedEvaluated", resourceCulture);
            }
        }
        
        internal static string Evidence {
            get {
                return ResourceManager.GetString("Evidence", resourceCulture);
            }
        }
        
        internal static string NoPreventiveActions {
            get {
                return ResourceManager.GetString("NoPreventiveActions", resourceCulture);
            }
        }
        
        internal static string PleaseCompleteDiscoveryAndAnalysis {
            get {
                return ResourceManager.GetString("PleaseCompleteDiscoveryAndAnalysis", resourceCulture);
            }
        }
        
        internal static string PleaseEnsure {
            get {
                return ResourceManager.GetString("PleaseEnsure", resourceCulture);
            }
        }
        
        internal static string PleaseEnsureRootCause {
            get {
                return ResourceManager.GetString("PleaseEnsureRootCause", resourceCulture);
            }
        }
        
        internal static string PreventiveActionEmpty {
            get {
                return ResourceManager.GetString("PreventiveActionEmpty", resourceCulture);
            }
        }
        
        internal static string PreventiveActions {
            get {
                return ResourceManager.GetString("PreventiveActions", resourceCulture);
            }
        }
        
        internal static string ProblemRetrieving {
            get {
                return ResourceManager.GetString("ProblemRetrieving", resourceCulture);
            }
        }
        
        internal static string WarningCometLiteNote {
            get {
                return ResourceManager.GetString("WarningCometLiteNote", resourceCulture);
            }
        }
    }
}
