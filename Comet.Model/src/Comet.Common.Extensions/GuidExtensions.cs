namespace Comet.Common.Extensions
{
    public static class GuidExtensions
    {
        /// <summary>
        /// True when there is no id or the id is Guid.Empty.
        /// </summary>
        public static bool IsNullOrEmpty(this Guid? value)
        {
            return value == null || value == Guid.Empty;
        }
    }
}
