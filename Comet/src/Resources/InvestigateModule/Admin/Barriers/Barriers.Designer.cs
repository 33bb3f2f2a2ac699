namespace Comet.Resources.InvestigateModule.Admin.Barriers {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Barriers {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Barriers() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Comet.Resources.InvestigateModule.Admin.Barriers.Barriers", typeof(Barriers).Assembly);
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
        
        internal static string Barrier {
            get {
                return ResourceManager.GetString("Barrier", resourceCulture);
            }
        }
        
        internal static string BarriersName {
            get {
                return ResourceManager.GetString("BarriersName", resourceCulture);
            }
        }
        
        internal static string Category {
            get {
                return ResourceManager.GetString("Category", resourceCulture);
            }
        }
        
        internal static string CreateBarrier {
            get {
                return ResourceManager.GetString("CreateBarrier", resourceCulture);
            }
        }
        
        internal static string DeleteBarrier {
            get {
                return ResourceManager.GetString("DeleteBarrier", resourceCulture);
            }
        }
        
        internal static string DeleteBarrierQ {
            get {
                return ResourceManager.GetString("DeleteBarrierQ", resourceCulture);
            }
        }
    }
}
