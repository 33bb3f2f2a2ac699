/*
 * Holds one data item under an investigation event. It has the same causal flags, comet-factor
 * link, audit values and related collections as the event, but no date, time or notes.
 * Comet-factor display text is derived from the linked InvestigationCometFactor object, not from
 * the stored id. ApplyChanges is the only method; it overwrites editable scalars in place and
 * returns the same instance, so a caller can load a stored item and apply an edited copy onto it.
 */
using Comet.Model.InvestigationBarrier;
using Comet.Model.InvestigationChange;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.InvestigationDocument;
using Comet.Model.InvestigationEventDataLatentFactor;
using Comet.Model.InvestigationTask;
using Comet.Model.Interface;
using Comet.Model.Resources.ValidationMessages;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.InvestigationEventData;

public class InvestigationEventDataModel : IInvestigationEventModel
{
    [Key]
    public Guid InvestigationEventDataId { get; set; }

    /// <summary>
    /// Required never fails on a Guid, so Guid.Empty passes; the same holds for Order and the
    /// DateTime audit values.
    /// </summary>
    [Display(Name = nameof(ValidationMessages.InvestigationEvent), ResourceType = typeof(ValidationMessages))]
    [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
    public Guid InvestigationEventId { get; set; }

    [Display(Name = nameof(ValidationMessages.Order), ResourceType = typeof(ValidationMessages))]
    [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
    public int Order { get; set; }

    [Display(Name = nameof(ValidationMessages.Description), ResourceType = typeof(ValidationMessages))]
    [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
    public string Description { get; set; }

    public bool? IsCometFactor { get; set; }
    /// <summary>
    /// Unlike InvestigationEventModel, which tests the opt-out justification text, this reads the
    /// linked factor's IsOptedOut flag; no linked factor gives false.
    /// </summary>
    public bool IsCfOptedOut => InvestigationCometFactor?.IsOptedOut == true;
    /// <summary>
    /// Empty unless IsCometFactor is exactly true; then " CF", with " Opt-Out" added when
    /// IsCfOptedOut holds.
    /// </summary>
    public string IsCometFactorField => IsCometFactor != true ? string.Empty : " CF" + (IsCfOptedOut ? " Opt-Out" : "");
    public bool IsCausal { get; set; }

    public bool? IsHumanFactor { get; set; }

    public InvestigationCometFactorModel InvestigationCometFactor { get; set; }

    public Guid? InvestigationCometFactorId { get; set; }

    public bool? IsChange { get; set; }

    public bool? IsBarrier { get; set; }

    public bool? IsLatentFactor { get; set; }

    [Display(Name = nameof(ValidationMessages.Modified), ResourceType = typeof(ValidationMessages))]
    [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
    public DateTime Modified { get; set; }

    [Display(Name = nameof(ValidationMessages.ModifiedBy), ResourceType = typeof(ValidationMessages))]
    [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
    [StringLength(255, ErrorMessageResourceName = nameof(ValidationMessages.StringLengthError), ErrorMessageResourceType = typeof(ValidationMessages))]
    public string ModifiedBy { get; set; }

    [Display(Name = nameof(ValidationMessages.Created), ResourceType = typeof(ValidationMessages))]
    [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
    public DateTime Created { get; set; }

    [Display(Name = nameof(ValidationMessages.CreatedBy), ResourceType = typeof(ValidationMessages))]
    [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
    [StringLength(255, ErrorMessageResourceName = nameof(ValidationMessages.StringLengthError), ErrorMessageResourceType = typeof(ValidationMessages))]
    public string CreatedBy { get; set; }

    public List<InvestigationDocumentModel> InvestigationDocuments { get; set; }

    public List<InvestigationTaskModel> InvestigationTasks { get; set; }

    public List<InvestigationBarrierModel> InvestigationBarriers { get; set; }

    public List<InvestigationBarrierModel> InvestigationOldBarriers { get; set; }

    public List<InvestigationChangeModel> InvestigationChanges { get; set; }

    public InvestigationEventDataLatentFactorModel LatentFactor { get; set; }

    /// <summary>
    /// Exposes the item's own key, not its parent event id.
    /// </summary>
    public Guid PK => InvestigationEventDataId;

    public bool IsSelectedEvidence { get; set; }
    public bool IsEvidence { get; set; }
    /// <summary>
    /// Not copied by this class's ApplyChanges, unlike InvestigationEventModel.ApplyChanges.
    /// </summary>
    public List<Guid> EvidenceIds { get; set; }
    public bool Disabled { get; set; }
    public string BorderColor { get; set; }

	/// <summary>
	/// Overwrites this item's editable scalars with those of updated and returns this; null throws
	/// ArgumentNullException. InvestigationEventId is copied too, so applying an item from another
	/// event points this one at that event. InvestigationDataId, IsEvidence, EvidenceIds, the
	/// lists, LatentFactor and InvestigationCometFactor stay as they were, so IsCfOptedOut keeps
	/// reading the attached factor after a new id is copied.
	/// </summary>
	public InvestigationEventDataModel ApplyChanges(InvestigationEventDataModel updated)
	{
		updated = updated ?? throw new ArgumentNullException(nameof(updated));
		InvestigationEventId = updated.InvestigationEventId;
		Order = updated.Order;
		Description = updated.Description;
		IsCometFactor = updated.IsCometFactor;
		IsCausal = updated.IsCausal;
		IsHumanFactor = updated.IsHumanFactor;
		InvestigationCometFactorId = updated.InvestigationCometFactorId;
		IsChange = updated.IsChange;
		IsBarrier = updated.IsBarrier;
		IsLatentFactor = updated.IsLatentFactor;
		Modified = updated.Modified;
		ModifiedBy = updated.ModifiedBy;
		Created = updated.Created;
		CreatedBy = updated.CreatedBy;
		IsSelectedEvidence = updated.IsSelectedEvidence;
		Disabled = updated.Disabled;
		BorderColor = updated.BorderColor;

		return this;
	}
}
