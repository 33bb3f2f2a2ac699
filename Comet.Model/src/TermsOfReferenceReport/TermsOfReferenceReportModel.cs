/*
 * Extends the audit model with names and lists for a terms of reference report, and turns
 * recurrence and planned duration into display text.
 */
using Comet.Common.Enums;
using Comet.Model.Audit;
using Comet.Model.AuditType;
using Comet.Model.Resources.ValidationMessages;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.TermsOfReferenceReport
{
    public class TermsOfReferenceReportModel : AuditModel
    {
        public string ResponsiblePersonName { get; set; }
        public string AuditTypeName { get; set; }
        public List<TermsOfReferenceAuditCriteriaReportModel> AuditCriteria { get; set; }
        public List<TermsOfReferenceAuditTeamMemberReportModel> AuditTeamMembers { get; set; }

        /// <summary>
        /// Hides the base Recurrence with its enum description string; code typed as AuditModel
        /// still sees the base value.
        /// </summary>
        public new string Recurrence => base.Recurrence.GetDescription<RecurrenceEnum.Recurrence>();
        /// <summary>
        /// Inserts PlannedDuration into the localized Days resource format.
        /// </summary>
        public string Duration => string.Format(ValidationMessages.Days, PlannedDuration.ToString());

    }
}
