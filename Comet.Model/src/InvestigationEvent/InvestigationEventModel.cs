/*
 * Holds one ordered event of an investigation with its date and time, causal and factor flags,
 * audit values and related data items, documents, tasks, barriers, changes and notes, plus
 * evidence-selection and display flags. Computed properties turn stored values into display text.
 * ApplyChanges copies editable scalars onto this instance in place, and Clone builds a new
 * instance from them. Neither copies the lists or linked objects.
 */
using Comet.Model.InvestigationBarrier;
using Comet.Model.InvestigationChange;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.InvestigationDocument;
using Comet.Model.InvestigationEventData;
using Comet.Model.InvestigationEventLatentFactor;
using Comet.Model.InvestigationTask;
using Comet.Model.Interface;
using Comet.Model.Models.CometLiteNote;
using Comet.Model.Resources.ValidationMessages;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.InvestigationEvent;

public class InvestigationEventModel : IInvestigationEventModel
{
    [Key]
    public Guid InvestigationEventId { get; set; }

    [Display(Name = nameof(ValidationMessages.Investigation), ResourceType = typeof(ValidationMessages))]
    [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
    public Guid InvestigationId { get; set; }

    /// <summary>
    /// Required never fails on a non-nullable int, so an unset Order passes validation as 0.
    /// </summary>
    [Display(Name = nameof(ValidationMessages.Order), ResourceType = typeof(ValidationMessages))]
    [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
    public int Order { get; set; }

    public DateTime? Date { get; set; }

    /// <summary>
    /// Builds display text from whichever parts are present. Date is written as a two-digit day,
    /// the abbreviated month name in the current culture and a four-digit year, joined by hyphens.
    /// Time follows after a space as two-digit hours and minutes joined by a hyphen, so 9 hours 30
    /// minutes shows as 09-30. With no Date the result starts with that space, and with neither
    /// part it is empty. Only the hours component of Time is used, so whole days are dropped.
    /// </summary>
    public string DateTimeString {
	    get {
		    var dt = string.Empty;
		    
		    if(Date != null)
				dt += Date.Value.ToString("dd-MMM-yyyy");
		    
		    if(Time != null)
			    dt += " " + Time.Value.ToString("hh\\-mm");
		    
		    return dt;
	    }
    }

    public TimeSpan? Time { get; set; }

    /// <summary>
    /// Kept apart from Date and Time; nothing in this class derives it from them or keeps them in
    /// step.
    /// </summary>
    public DateTime? DateAndTime { get; set; }

    /// <summary>
    /// Required also rejects empty or whitespace-only text.
    /// </summary>
    [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredErrorDescription), ErrorMessageResourceType = typeof(ValidationMessages))]
    public string Description { get; set; }

    [Display(Name = nameof(ValidationMessages.IsIncident), ResourceType = typeof(ValidationMessages))]
    [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
    public bool IsIncident { get; set; }

    public bool? IsCometFactor { get; set; }
    /// <summary>
    /// True only when a linked comet factor exists and has a non-empty
    /// ThirdPartyOptOutJustification; a missing link counts as not opted out.
    /// </summary>
    public bool IsCfOptedOut => !string.IsNullOrEmpty(InvestigationCometFactor?.ThirdPartyOptOutJustification);
    /// <summary>
    /// Empty unless IsCometFactor is exactly true, so null counts as false. Otherwise it is " CF"
    /// or " CF Opt-Out", with a leading space so it can be appended to other text.
    /// </summary>
    public string IsCometFactorField => IsCometFactor != true ? string.Empty : " CF" + (IsCfOptedOut ? " Opt-Out" : "");
    public bool IsCausal { get; set; }
    public bool? IsHumanFactor { get; set; }
    public bool? IsChange { get; set; }

    public bool? IsBarrier { get; set; }

    public bool? IsLatentFactor { get; set; }

    public Guid? InvestigationCometFactorId { get; set; }
    public InvestigationCometFactorModel InvestigationCometFactor { get; set; }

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

    public List<InvestigationEventDataModel> InvestigationEventDatas { get; set; }

    public List<InvestigationDocumentModel> InvestigationDocuments { get; set; }

    public List<InvestigationTaskModel> InvestigationTasks { get; set; }

    public List<InvestigationBarrierModel> InvestigationBarriers { get; set; }

    public List<InvestigationBarrierModel> InvestigationOldBarriers { get; set; }

    public List<InvestigationChangeModel> InvestigationChanges { get; set; }

    public InvestigationEventLatentFactorModel LatentFactor { get; set; }

    public List<CometLiteNoteModel> CometLiteNotes { get; set; }

    /// <summary>
    /// INCIDENT when IsIncident is set, otherwise an empty string.
    /// </summary>
    public string IncidentField => !IsIncident ? string.Empty : "INCIDENT";
    public Guid PK => InvestigationEventId;

    public bool IsSelectedEvidence { get; set; }
    public bool IsEvidence { get; set; }
    public List<Guid> EvidenceIds { get; set; }
    public bool Disabled { get; set; }
    public string BorderColor { get; set; }

	/// <summary>
	/// Overwrites this instance's editable scalars with those of updated and returns this for
	/// chaining; a null argument throws ArgumentNullException. InvestigationEventId,
	/// InvestigationId and IsEvidence stay as they were, as do the lists and linked objects. After
	/// a new InvestigationCometFactorId is copied, IsCfOptedOut still reads the
	/// InvestigationCometFactor object already attached.
	/// </summary>
	public InvestigationEventModel ApplyChanges(InvestigationEventModel updated)
	{
		updated = updated ?? throw new ArgumentNullException(nameof(updated));
		Order = updated.Order;
		Date = updated.Date;
		Time = updated.Time;
		DateAndTime = updated.DateAndTime;
		Description = updated.Description;
		IsIncident = updated.IsIncident;
		IsCometFactor = updated.IsCometFactor;
		IsCausal = updated.IsCausal;
		IsHumanFactor = updated.IsHumanFactor;
		IsChange = updated.IsChange;
		IsBarrier = updated.IsBarrier;
		IsLatentFactor = updated.IsLatentFactor;
		InvestigationCometFactorId = updated.InvestigationCometFactorId;
		Modified = updated.Modified;
		ModifiedBy = updated.ModifiedBy;
		Created = updated.Created;
		CreatedBy = updated.CreatedBy;
		IsSelectedEvidence = updated.IsSelectedEvidence;
		// The list itself is shared, not copied, so later changes to it show in both instances.
		EvidenceIds = updated.EvidenceIds;
		Disabled = updated.Disabled;
		BorderColor = updated.BorderColor;
		return this;
	}

    /// <summary>
    /// Shallow copy of the scalar values, including both ids. Lists and linked objects are left
    /// null, IsEvidence is false, and EvidenceIds refers to the same list.
    /// </summary>
    public InvestigationEventModel Clone() => new()
    {
	    InvestigationId = InvestigationId,
	    InvestigationEventId = InvestigationEventId,
	    Order = Order,
	    Date = Date,
	    Time = Time,
	    DateAndTime = DateAndTime,
	    Description = Description,
	    IsIncident = IsIncident,
	    IsCometFactor = IsCometFactor,
	    IsCausal = IsCausal,
	    IsHumanFactor = IsHumanFactor,
	    IsChange = IsChange,
	    IsBarrier = IsBarrier,
	    IsLatentFactor = IsLatentFactor,
	    InvestigationCometFactorId = InvestigationCometFactorId,
	    Modified = Modified,
	    ModifiedBy = ModifiedBy,
	    Created = Created,
	    CreatedBy = CreatedBy,
	    IsSelectedEvidence = IsSelectedEvidence,
	    EvidenceIds = EvidenceIds,
	    Disabled = Disabled,
	    BorderColor = BorderColor,
    };
}
