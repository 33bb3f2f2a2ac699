/*
 * Represents one action in a table, with links to its investigation, audit and case, and works out
 * from the due date whether the action is overdue. DisplayStatus and StatusDescription both
 * substitute the OVD code when Overdue is true and otherwise pass the stored Status through.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Comet.Common.Constants;

namespace Comet.Model.Action
{
    public class ActionTableRowModel
    {
        [Key]
        public Guid ActionEntityId { get; set; }
        [Required]
        [Display(Name = "Action")]
        public string Name { get; set; }
        public string AssigneeName { get; set; }
        [StringLength(3)]
        public string Status { get; set; }
        /// <summary>
        /// Computed on each read, so the result changes as the local date moves past DueDate.
        /// </summary>
        public string DisplayStatus => Overdue ? "OVD" : Status;
        public string StatusDescription
        {
            get
            {
                if(Overdue)
                {
                    return ActionStatusConstant.GetDescription("OVD");
                }
                else
                {
                    return ActionStatusConstant.GetDescription(Status);
                }
            }
        }
        public DateTime? DueDate { get; set; }
        /// <summary>
        /// Compares local calendar dates only: an OPE action due yesterday is overdue, one due
        /// today is not; a CMP or null Status, or no DueDate, is never overdue.
        /// </summary>
        public bool Overdue
        {
            get { return DueDate.HasValue && DateTime.Now.Date > DueDate.Value.Date && Status != "CMP" && Status != null; }
        }

        public string InvestigationName { get; set; }
        public Guid? InvestigationId { get; set; }
        public bool InvestigationFromAudit { get; set; }
        public string InvestigationFormat { get; set; }
        public string AuditTitle { get; set; }
        public Guid? AuditId { get; set; }
        public string AuditSectionQuestionFindingName { get; set; }
        public Guid CaseId { get; set; }
        public string CaseName { get; set; }
        [StringLength(1)]
        public string? Priority { get; set; }  
        [MaxLength(3)]
        public string? Type { get; set; }  
        public bool FollowUp { get; set; }
    }
}
