using System.ComponentModel.DataAnnotations;
using Comet.Common.Constants;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.CometFactorPerformanceFactor;
using Comet.Model.InvestigationDocument;
using Comet.Model.Evidence;
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationEventData;
using Comet.Model.InvestigationRootCause;

namespace Comet.Model.InvestigationCometFactor;

/// <summary>
/// Read model for a causal factor, combining stored fields with the related event, evidence,
/// documents, root causes and performance factors used for display.
/// </summary>
public class InvestigationCometFactorModel
{
    /// <summary>
    /// Initialised to an empty finding so views can read its members without a null check.
    /// </summary>
    public AuditSectionQuestionFindingModel AuditFinding { get; set; } = new AuditSectionQuestionFindingModel();
    public List<CometFactorPerformanceFactorModel> CometFactorPerformanceFactors { get; set; } = new List<CometFactorPerformanceFactorModel>();
    /// <summary>
    /// Always yields both parts, e.g. "N/A - N/A" when neither stage code is set.
    /// </summary>
    public string FailureIdentificationDesc =>
        $"{FailureStageIdentificationDesc} - {FailureSubStageIdentificationDesc}";
    /// <summary>
    /// Null and empty codes both show "N/A"; any other code is looked up through
    /// FailureStageConstant.
    /// </summary>
    public string FailureStageIdentificationDesc =>
        string.IsNullOrEmpty(FailureStageIdentification)
            ? "N/A"
            : FailureStageConstant.GetDescription(FailureStageIdentification);
    public string FailureSubStageIdentificationDesc =>
        string.IsNullOrEmpty(FailureSubStageIdentification)
            ? "N/A"
            : FailureSubStageConstant.GetDescription(FailureSubStageIdentification);
    /// <summary>
    /// True as soon as either list is assigned, even an empty one, so it tracks whether evidence
    /// was loaded rather than how much there is.
    /// </summary>
    public bool HasEvidence => EvidenceEvents != null ||
                               EvidenceEventDatas != null;
    /// <summary>
    /// Falls back to an empty list when the performance factors are null, so callers can always
    /// enumerate the result.
    /// </summary>
    public List<CometFactorPerformanceFactorModel> LowPifs => CometFactorPerformanceFactors?.Where(x => !x.IsMajor).ToList() ?? [];
    public List<CometFactorPerformanceFactorModel> MajorPifs => CometFactorPerformanceFactors?.Where(x => x.IsMajor).ToList() ?? [];
    #region Properties

    [Required]
    public DateTime Created { get; set; }
    public string? DecisionLogic { get; set; }

    /// <summary>
    /// Gets or sets the Description.
    /// </summary>
    [Required]
    public required string Description { get; set; }
    /// <summary>
    /// Event and EventData are filled in only when the related records are loaded, and are null
    /// otherwise.
    /// </summary>
    public InvestigationEventModel? Event { get; set; }
    public InvestigationEventDataModel? EventData { get; set; }
    public List<EvidenceModel>? Evidence { get; set; }
    public List<InvestigationEventDataModel>? EvidenceEventDatas { get; set; }
    public List<InvestigationEventModel>? EvidenceEvents { get; set; }
    public string? FailureStageDecisionLogic { get; set; }

    /// <summary>
    /// Gets or sets the FailureStageIdentification.
    /// </summary>
    [StringLength(3)]
    public string? FailureStageIdentification { get; set; }

    /// <summary>
    /// Gets or sets the FailureSubStageIdentification.
    /// </summary>
    [StringLength(3)]
    public string? FailureSubStageIdentification { get; set; }

    /// <summary>
    /// Gets or sets the InvestigationCometFactorId.
    /// </summary>
    [Key]
    public Guid InvestigationCometFactorId { get; set; }
    /// <summary>
    /// Stays null unless the attached documents are loaded alongside the factor.
    /// </summary>
    public List<InvestigationDocumentModel>? InvestigationDocuments { get; set; }

    /// <summary>
    /// Gets or sets the InvestigationId.
    /// </summary>
    [Required]
    public required Guid InvestigationId { get; set; }
    /// <summary>
    /// Root causes drive the category flags in InvestigationCometFactorNavModel; while this is null
    /// those flags reflect only explicitly set values.
    /// </summary>
    public List<InvestigationRootCauseModel>? InvestigationRootCauses { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether IsBarrier.
    /// </summary>
    public bool? IsBarrier { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether IsChange.
    /// </summary>
    public bool? IsChange { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether IsHumanFactor.
    /// </summary>
    public bool? IsHumanFactor { get; set; }
    /// <summary>
    /// Any non-empty justification counts as opted out; there is no separate flag to keep in step.
    /// </summary>
    public bool IsOptedOut => !string.IsNullOrEmpty(ThirdPartyOptOutJustification);

    /// <summary>
    /// Gets or sets the Number.
    /// </summary>
    [Required]
    public required int Number { get; set; }

    public string? ThirdPartyOptOutJustification { get; set; }

    #endregion
}
