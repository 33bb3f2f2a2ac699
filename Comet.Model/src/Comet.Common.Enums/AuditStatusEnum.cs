namespace Comet.Common.Enums
{
    /// <summary>
    /// Audit states, in workflow order. COM and Completed are other names for Complete, Overdue
    /// for OverDue.
    /// </summary>
    public static class AuditStatusEnum
    {
        public enum Status
        {
            Requested,
            Submitted,
            Open,
            Active,
            NotStarted,
            Started,
            InProgress,
            Complete,
            COM = Complete,
            Completed = Complete,
            Closed,
            OverDue,
            Overdue = OverDue,
            UnMade,
            Abandoned,
            Archived,
            Deleted
        }

        // No colour for a status is given anywhere in the code, so none is set here and the badge
        // keeps the stylesheet's colours.
        public static string GetColor(int status) => string.Empty;

        public static string GetTextColor(int status) => string.Empty;
    }
}
