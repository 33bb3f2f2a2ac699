namespace Comet.Common.Enums
{
    /// <summary>
    /// Case states, in workflow order. CLOSED is another name for Closed, Completed and
    /// CaseCompleted for Complete.
    /// </summary>
    public static class CaseStatusEnum
    {
        public enum Status
        {
            New,
            ManagerReview,
            ApprovedInProgress,
            Step3,
            Investigation,
            Escalated,
            Complete,
            Completed = Complete,
            CaseCompleted = Complete,
            Closed,
            CLOSED = Closed,
            WorkflowTerminated,
            CAN,
            NotActive,
            Archived
        }

        public static string GetDescription(Status status) => EnumExtensions.GetDescription(status);

        // No colour for a status is given anywhere in the code, so none is set here.
        public static string GetColor(Status status) => string.Empty;

        public static string GetTextColor(Status status) => string.Empty;
    }
}
