/*
 * Input for a barrier on an investigation: a required investigation id, a required barrier name
 * and a required status code of at most three characters, plus BarrierId, InvestigationEventId and
 * a reference. It derives the status description the same way as InvestigationBarrierModel.
 */
using Comet.Common.Constants;
using Comet.Model.Resources.ValidationMessages;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.InvestigationBarrier;

public class InvestigationBarrierUpdateModel
{
    [Display(Name = "Investigation", ResourceType = typeof(ValidationMessages))]
    [Required(ErrorMessageResourceType = typeof(ValidationMessages), ErrorMessageResourceName = "RequiredError")]
    public Guid InvestigationId { get; set; }
    public Guid BarrierId { get; set; }
    public Guid InvestigationEventId { get; set; }
    /// <summary>
    /// Its display name comes from the Name resource rather than Barrier, which
    /// InvestigationBarrierModel uses.
    /// </summary>
    [Display(Name = "Name", ResourceType = typeof(ValidationMessages))]
    [Required(ErrorMessageResourceType = typeof(ValidationMessages), ErrorMessageResourceName = "RequiredError")]
    public string Barrier { get; set; }
    public string Reference { get; set; }
    [Display(Name = "Status", ResourceType = typeof(ValidationMessages))]
    [Required(ErrorMessageResourceType = typeof(ValidationMessages), ErrorMessageResourceName = "RequiredError")]
    [StringLength(3, ErrorMessageResourceType = typeof(ValidationMessages), ErrorMessageResourceName = "StringLengthError")]
    public string Status { get; set; }
    public string StatusDescription { get { return BarrierStatusConstant.GetDescription(Status); } }
}
