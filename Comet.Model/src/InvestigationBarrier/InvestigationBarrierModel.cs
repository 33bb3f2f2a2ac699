/*
 * Read shape of a barrier recorded on an investigation. Its three-character status code yields
 * both a description and a CSS class name for display, and its id yields a short upper-case form.
 * Validation attributes take display names and error texts from the ValidationMessages resources.
 */
using Comet.Common.Constants;
using Comet.Model.Resources.ValidationMessages;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.InvestigationBarrier;

public class InvestigationBarrierModel
{
    /// <summary>
    /// Class names returned by BarrierCSSClass, one for each recognised status code.
    /// </summary>
    private const string effectiveCSSClass = "effective";
    private const string missingCSSClass = "missing";
    private const string failedCSSClass = "failed";
    private const string pendingCSSClass = "pending";
    [Key]
    public Guid InvestigationBarrierId { get; set; }
    /// <summary>
    /// Guid.ToString() gives lowercase hex groups joined by hyphens. The first seven characters all
    /// fall in the leading eight-digit group, so an id starting 3f2a9c1b gives 3F2A9C1.
    /// </summary>
    public string BarrierIdShort { get { return InvestigationBarrierId.ToString().Substring(0, 7).ToUpper(); } }
    [Display(Name = "Investigation", ResourceType = typeof(ValidationMessages))]
    [Required(ErrorMessageResourceType = typeof(ValidationMessages), ErrorMessageResourceName = "RequiredError")]
    public Guid InvestigationId { get; set; }
    [Display(Name = "Barrier", ResourceType = typeof(ValidationMessages))]
    [Required(ErrorMessageResourceType = typeof(ValidationMessages), ErrorMessageResourceName = "RequiredError")]
    public string Barrier { get; set; }
    public Guid BarrierId { get; set; }
    public string Reference { get; set; }
    [Display(Name = "Status", ResourceType = typeof(ValidationMessages))]
    [Required(ErrorMessageResourceType = typeof(ValidationMessages), ErrorMessageResourceName = "RequiredError")]
    [StringLength(3, ErrorMessageResourceType = typeof(ValidationMessages), ErrorMessageResourceName = "StringLengthError")]
    public string Status { get; set; }
    public string StatusDescription { get { return BarrierStatusConstant.GetDescription(Status); } }
    public DateTime Created { get; set; }
    public string CreatedBy { get; set; }
    /// <summary>
    /// Matches Status exactly and case-sensitively: EFF, MIS, FAI and PEN map to their class, and
    /// anything else, such as eff, gives an empty string. Status must not be null here, because
    /// Equals is called on it.
    /// </summary>
    public string BarrierCSSClass {
        get {
            if (Status.Equals("EFF"))
                return effectiveCSSClass;

            else if (Status.Equals("MIS"))
                return missingCSSClass;

            else if (Status.Equals("FAI"))
                return failedCSSClass;

            else if (Status.Equals("PEN"))
                return pendingCSSClass;

            else
                return string.Empty;
        }
    }
    public bool HasAssignments { get; set; }
}
