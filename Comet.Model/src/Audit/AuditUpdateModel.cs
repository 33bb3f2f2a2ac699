/*
 * Carries the fields sent when creating or editing an audit, with related records given as plain
 * ids rather than loaded objects. Planned timing is given as a start plus a duration in days, and
 * PlannedEndDate is computed from them on each read.
 */
using System.ComponentModel.DataAnnotations;
using Comet.Common.Enums;

namespace Comet.Model.Audit;

public class AuditUpdateModel
{
    public Guid? AuditTemplateId { get; set; }
    
    public string AuditTemplateName { get; set; }
    
    [Required]
    public string Title { get; set; }

    [Required]
    public Guid AuditTypeId { get; set; }

    public DateTime? StartDate { get; set; }

    public DateTime? EndDate { get; set; }

    public RecurrenceEnum.Recurrence Recurrence { get; set; }

    public DateTime? RecurrenceEndDate { get; set; }

    public AuditStatusEnum.Status Status { get; set; }

    public int PlannedDuration { get; set; }

    [Required]
    public Guid LocationId { get; set; }

    public string LocationName { get; set; }

    public string Auditees { get; set; }

    public string Objective { get; set; }

    public string Scope { get; set; }
    
    public string Summary { get; set; }

    [Required]
    public DateTime Created { get; set; }

    [Required]
    public Guid UserId { get; set; }

    public Guid AuditFunctionId { get; set; }

    public Guid? AuditVendorId { get; set; }
    
    public Guid? ScoreId { get; set; }
    
    public Guid[] AuditCriteriaIds { get; set; }
    
    public string ReferenceNo { get; set; }
    
    public Guid[] AuditTeam { get; set; }
    
    [Required]
    public Guid ResponsiblePersonId { get; set; }
    
    [Required]
    public DateTime PlannedStartDate { get; set; }
    
    /// <summary>
    /// For example, a start at 09:00 with PlannedDuration 3 ends at 09:00 three days later. A
    /// duration of 0 gives the start itself, and a negative one gives an earlier time.
    /// </summary>
    public DateTime PlannedEndDate => PlannedStartDate.AddDays(PlannedDuration);
}
