/*
 * Carries an action's row data with links to its investigation, audit and case, as plain settable
 * properties with no validation attributes or computed members.
 */
using System;

namespace Comet.Model.Action
{
    public class ActionTableRowQueryModel
    {
        public Guid ActionEntityId { get; set; }
        public string Name { get; set; }
        public string AssigneeName { get; set; }
        public string Status { get; set; }
        public DateTime? DueDate { get; set; }
        /// <summary>
        /// Unlike ActionTableRowModel, this type carries HasActionLogs and has no Overdue or
        /// display status logic.
        /// </summary>
        public bool HasActionLogs { get; set; }
        public string InvestigationName { get; set; }
        public Guid? InvestigationId { get; set; }
        public bool InvestigationFromAudit { get; set; }
        public string InvestigationFormat { get; set; }
        public string AuditTitle { get; set; }
        public Guid? AuditId { get; set; }
        public string AuditSectionQuestionFindingName { get; set; }
        public Guid CaseId { get; set; }
        public string CaseName { get; set; }
        public string Type { get; set; }
        public string Priority { get; set; }
        public bool FollowUp { get; set; }
    }
}
