using System.ComponentModel;

namespace Comet.Common.Enums
{
    /// <summary>
    /// Case states, in workflow order. CLOSED is another name for Closed, Completed and
    /// CaseCompleted for Complete. The states the case dashboard's filter
    /// (CasesTable.CaseFilterHandler) names carry its texts; a reported case starts New.
    /// </summary>
    public static class CaseStatusEnum
    {
        public enum Status
        {
            [Description("Uploaded")]
            New,
            ManagerReview,
            [Description("In Progress")]
            ApprovedInProgress,
            Step3,
            [Description("Sent for Investigation")]
            Investigation,
            Escalated,
            [Description("Complete")]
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
