/*
 * Case edit payload. It carries mostly the create fields with plain required checks, plus status,
 * owner, investigation link, closing remarks, flags and a JSON Patch for additional details.
 * Unlike CreateCaseModel, it sets no length limits or display names.
 */
using System.ComponentModel.DataAnnotations;
using Comet.Common.Attributes;
using Comet.Common.Enums;
using Comet.Model.Validation;
using Json.Patch;

namespace Comet.Model.Models.Case;

public class CaseUpdateModel
{
    [Required]
    public string Name { get; set; }

    [Required]
    public string Description { get; set; }

    public string LocationName { get; set; }

    [Required]
    public string CaseType { get; set; }

    [Required]
    public string IncidentType { get; set; }

    [RequiresAtLeastOne]
    public List<Guid> AffectedPartyIds { get; set; }

    [RequiresAtLeastOne]
    public List<Guid> CategoryIds { get; set; }

    public List<Guid> TagIds { get; set; }

    // required locationId
    [RequiresNonEmptyGuid]
    public Guid? LocationId { get; set; }

    [Required]
    public string ActionTaken { get; set; }

    [Required]
    public string WorkActivity { get; set; }

    public DateTimeOffset CreatedOnDateTime { get; set; }
    public DateTimeOffset UpdatedOnDateTime { get; set; }
    public DateTime EventDateTime { get; set; }
    public CaseStatusEnum.Status Status { get; set; }
    /// <summary>
    /// The owner id goes through the non-empty check, but UserName has no validation.
    /// </summary>
    [RequiresNonEmptyGuid]
    public Guid UserId { get; set; }
    public string UserName { get; set; }
    public Guid? InvestigationId { get; set; }
    public string ClosingRemarks { get; set; }
    public bool Private { get; set; }
    public bool? Reportable { get; set; }
    public bool? WorkRelated { get; set; }
    /// <summary>
    /// A JSON Patch document from the Json.Patch library that describes changes to the additional
    /// details instead of carrying a full replacement.
    /// </summary>
    public JsonPatch AdditionalDetailsPatch { get; set; }
}
