/*
 * Extends the action table row with assignment, approval and completion details, and derives
 * display values from the row's status: a sort rank, a formatted due date, a CSS class and a
 * status description. The CSS class and description read DisplayStatus from the base class, so an
 * action past its due date shows as overdue even while its stored Status says otherwise.
 */
using System;
using Comet.Common.Constants;

namespace Comet.Model.Action
{
    public class ActionModel : ActionTableRowModel
    {
        public DateTime Created { get; set; }
        public Guid? AssigneeId { get; set; }
        public string AssigneeEmailAddress { get; set; }
        public string AssignedBy { get; set; }
        public string ExternalAssignee { get; set; }
        /// <summary>
        /// Ranks by the stored Status, not DisplayStatus: OVD gives 1, OPE gives 2, anything else,
        /// null included, gives 3; so an OPE action past its due date still ranks 2.
        /// </summary>
        public int Order => Status == "OVD" ? 1 : Status == "OPE" ? 2 : 3;
        /// <summary>
        /// Formats with the current culture as a two-digit day, an abbreviated month name and a
        /// four-digit year; an action with no due date shows N/A.
        /// </summary>
        public string DueCompletionDateString => DueDate?.ToString("dd-MMM-yyyy") ?? "N/A";
        private const string OpenClass = "open-action";
        private const string CompleteClass = "complete-action";
        private const string OverdueClass = "overdue-action";
        private const string PendingClass = "pending-action";
        /// <summary>
        /// Any code other than the four listed, null included, gives an empty string, so no status
        /// class is applied.
        /// </summary>
        public string ActionCSSClass
        {
            get
            {
                if(this.DisplayStatus == "OPE")
                {
                    return OpenClass;
                }
                else if (this.DisplayStatus == "CMP")
                {
                    return CompleteClass;
                }
                else if (this.DisplayStatus == "OVD")
                {
                    return OverdueClass;
                }
                else if (this.DisplayStatus == "PND")
                {
                    return PendingClass;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string DisplayDescription
        {
            get
            {
                return ActionStatusConstant.GetDescription(this.DisplayStatus);
            }
        }

        public bool Approved { get; set; }
        public Guid? ApproverId { get; set; }
        public string ApproverName { get; set; }
        public string ApproverEmailAddress { get; set; }

        public bool IsApprover { get; set; }
        public bool ApprovalRequired { get; set; }
        public DateTime? CompletionDate { get; set; }
        public string ActionNumberString { get; set; }
        public string Description { get; set; }
    }
}
