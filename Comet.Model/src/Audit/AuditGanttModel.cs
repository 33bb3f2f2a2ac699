/*
 * Carries one audit row for a Gantt chart: task and parent identifiers, title, recurrence settings
 * and planned duration, plus the user, location and function names used by grouped parent bars.
 * StatusBadge turns the status into an HTML badge for display.
 */
using Comet.Common.Enums;
using Comet.Model.Models.Audit;
using System;
using System.ComponentModel.DataAnnotations;
using static Comet.Common.Enums.AuditStatusEnum;
using static Comet.Common.Enums.RecurrenceEnum;

namespace Comet.Model.Audit
{
    public class AuditGanttModel : AuditModelBase
    {
        public int TaskId { get; set; }
        public int? ParentTaskId { get; set; }
        public Guid? ParentId { get; set; }
        public Guid AuditId { get; set; }
        public Guid? AuditTemplateId { get; set; }
        [Required]
        public string Title { get; set; }
        public Recurrence Recurrence { get; set; }
        public DateTime? RecurrenceEndDate { get; set; }

        /// <summary>
        /// Builds a span whose background and text colours come from AuditStatusEnum for
        /// DisplayStatus, labelled with the status description; parent rows get an empty string
        /// instead.
        /// </summary>
        public string StatusBadge
        {
            get
            {
                if (IsParent)
                {
                    return string.Empty;
                }
                return $"<span class=\"badge\"" +
                $"style=\"background-color: {AuditStatusEnum.GetColor((int)this.DisplayStatus)}; " +
                $"color: {AuditStatusEnum.GetTextColor((int)this.DisplayStatus)};\">" +
                $"{EnumExtensions.GetDescription(this.DisplayStatus)}</span>";
            }
            // Assigned values are discarded, so reads always come from the getter above.
            set { }
        }

        public int PlannedDuration { get; set; }

        // fields used for parent grid grouped bars
        public string UserName { get; set; }
        public string LocationName { get; set; }
        public string AuditFunctionName { get; set; }
        public bool IsParent { get; set; }
    }
}
