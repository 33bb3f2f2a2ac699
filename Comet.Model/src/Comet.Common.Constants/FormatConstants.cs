namespace Comet.Common.Constants
{
    /// <summary>
    /// Date and time patterns shared by the pages, the reports and the export file names.
    /// </summary>
    public static class FormatConstants
    {
        public const string DateFormat = "dd/MM/yyyy";
        public const string DateTimeFormat = "dd/MM/yyyy HH:mm";
        public const string ExactDateTimeFormat = "dd/MM/yyyy HH:mm:ss";
        public const string TimeFormat = "HH:mm";

        /// <summary>
        /// Safe in a file name: digits only.
        /// </summary>
        public const string FileDateFormat = "yyyyMMddHHmmss";
    }
}
