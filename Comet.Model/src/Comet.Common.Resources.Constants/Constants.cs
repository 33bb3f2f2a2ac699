/*
 * Exposes the category names as static properties, each looked up by key through one shared
 * ResourceManager in the culture held by Culture.
 */
namespace Comet.Common.Resources.Constants
{
    /// <summary>
    /// The COMET category names, read from Constants.resx.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Created on the first read of ResourceManager and reused for every lookup after that.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// Internal, so code outside the assembly cannot create an instance; every member is
        /// static.
        /// </summary>
        internal Constants()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name must match the embedded resource's namespace and file name, or
                    // lookups throw a missing-resource exception.
                    resourceMan = new global::System.Resources.ResourceManager("Comet.Common.Resources.Constants.Constants", typeof(Constants).Assembly);
                }

                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture
        {
            // Null by default; a null culture makes GetString use the current UI culture.
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string Communication
        {
            // Returns null when the key is absent from the chosen culture's resources and all its
            // fallbacks.
            get { return ResourceManager.GetString("Communication", resourceCulture); }
        }

        public static string OperatingEnvironment
        {
            get { return ResourceManager.GetString("OperatingEnvironment", resourceCulture); }
        }

        public static string Management
        {
            get { return ResourceManager.GetString("Management", resourceCulture); }
        }

        public static string Equipment
        {
            get { return ResourceManager.GetString("Equipment", resourceCulture); }
        }

        public static string Training
        {
            get { return ResourceManager.GetString("Training", resourceCulture); }
        }
    }
}
