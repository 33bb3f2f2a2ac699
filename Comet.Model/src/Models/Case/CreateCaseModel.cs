/*
 * Fields entered when creating a case. It sets length limits and display labels for validation
 * messages, and applies the RequiresAtLeastOne checks to affected parties and categories and the
 * RequiresNonEmptyGuid check to the location.
 */
using System.ComponentModel.DataAnnotations;
using Comet.Common.Attributes;
using Comet.Model.Validation;

namespace Comet.Model.Models.Case;

public class CreateCaseModel
{
    [Required]
    [StringLength(512)]
    public string Name { get; set; }

    /// <summary>
    /// Case and incident types are short codes of at most three characters, which the description
    /// and badge helpers on CaseModel look up.
    /// </summary>
    [Required]
    [StringLength(3)]
    [Display(Name = "Report Type")]
    public string CaseType { get; set; }

    [Required]
    [StringLength(3)]
    [Display(Name = "Event Type")]
    public string IncidentType { get; set; }

    [RequiresAtLeastOne]
    [Display(Name = "Affected Parties")]
    public List<Guid> AffectedPartyIds { get; set; }

    [RequiresAtLeastOne]
    [Display(Name = "Event Categories")]
    public List<Guid> CategoryIds { get; set; }

    [Display(Name = "Tags")]
    public List<Guid> TagIds { get; set; }

    // required locationId
    [RequiresNonEmptyGuid]
    [Display(Name = "Location")]
    public Guid? LocationId { get; set; }

    [Required]
    [Display(Name = "Date & Time of Event")]
    public DateTime EventDateTime { get; set; }
    /// <summary>
    /// Read-only nullable copy of EventDateTime; it never holds null, because it wraps a
    /// non-nullable value.
    /// </summary>
    public DateTime? EventDateTimeGrid => EventDateTime;

    [Required]
    [StringLength(2048)]
    [Display(Name = "Action Taken")]
    public string ActionTaken { get; set; }

    [Required]
    [StringLength(2048)]
    [Display(Name = "Work Activity")]
    public string WorkActivity { get; set; }

    [Required]
    [StringLength(2048)]
    [Display(Name = "Description")]
    public string Description { get; set; }

    [Display(Name = "Legally Privileged")]
    public bool Private { get; set; }
}
