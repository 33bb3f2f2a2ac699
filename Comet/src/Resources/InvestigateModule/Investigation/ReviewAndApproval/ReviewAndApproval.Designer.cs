namespace Comet.Resources.InvestigateModule.Investigation.ReviewAndApproval {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ReviewAndApproval {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ReviewAndApproval() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Comet.Resources.InvestigateModule.Investigation.ReviewAndApproval.ReviewAndApproval", typeof(ReviewAndApproval).Assembly);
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
        
        internal static string Approval {
            get {
                return ResourceManager.GetString("Approval", resourceCulture);
            }
        }
        
        internal static string ApprovalDisabled {
            get {
                return ResourceManager.GetString("ApprovalDisabled", resourceCulture);
            }
        }
        
        internal static string ApprovalWorkflowDisabled {
            get {
                return ResourceManager.GetString("ApprovalWorkflowDisabled", resourceCulture);
            }
        }
        
        internal static string BackToStep1 {
            get {
                return ResourceManager.GetString("BackToStep1", resourceCulture);
            }
        }
        
        internal static string CancelRequest {
            get {
                return ResourceManager.GetString("CancelRequest", resourceCulture);
            }
        }
        
        internal static string CancelRequestQ {
            get {
                return ResourceManager.GetString("CancelRequestQ", resourceCulture);
            }
        }
        
        internal static string RequestAction {
            get {
                return ResourceManager.GetString("RequestAction", resourceCulture);
            }
        }
        
        internal static string RequestActionError {
            get {
                return ResourceManager.GetString("RequestActionError", resourceCulture);
            }
        }
        
        internal static string RequestActionSuccess {
            get {
                return ResourceManager.GetString("RequestActionSuccess", resourceCulture);
            }
        }
        
        internal static string RequestApproval {
            get {
                return ResourceManager.GetString("RequestApproval", resourceCulture);
            }
        }
        
        internal static string RequestReview {
            get {
                return ResourceManager.GetString("RequestReview", resourceCulture);
            }
        }
        
        internal static string Review {
            get {
                return ResourceManager.GetString("Review", resourceCulture);
            }
        }
        
        internal static string ReviewAndApprovalName {
            get {
                return ResourceManager.GetString("ReviewAndApprovalName", resourceCulture);
            }
        }
    }
}
