namespace Comet.Common.Enums
{
    /// <summary>
    /// How often an audit recurs, in the order the audit dialog lists them; None (0) is the default.
    /// </summary>
    public static class RecurrenceEnum
    {
        public enum Recurrence
        {
            None,
            Daily,
            Weekly,
            Monthly,
            Quarterly,
            HalfYearly,
            Yearly
        }
    }
}
