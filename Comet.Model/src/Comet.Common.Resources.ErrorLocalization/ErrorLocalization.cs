/*
 * Serves the file-size error texts as static properties, looked up by key through one lazily
 * created ResourceManager in the culture held by Culture.
 */
namespace Comet.Common.Resources.ErrorLocalization
{
    /// <summary>
    /// Error texts for the client's toasts, read from ErrorLocalization.resx.
    /// </summary>
    public class ErrorLocalization
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ErrorLocalization()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Built on the first read and kept, so later lookups reuse the same manager.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Comet.Common.Resources.ErrorLocalization.ErrorLocalization", typeof(ErrorLocalization).Assembly);
                }

                return resourceMan;
            }
        }

        /// <summary>
        /// Left null, lookups follow the current UI culture; setting it fixes the culture for every
        /// property of this class.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string FileSizeExceeded
        {
            // GetString yields null if the key is missing for the culture and its fallbacks.
            get { return ResourceManager.GetString("FileSizeExceeded", resourceCulture); }
        }

        public static string TheFileSizeTooLarge
        {
            get { return ResourceManager.GetString("TheFileSizeTooLarge", resourceCulture); }
        }
    }
}
