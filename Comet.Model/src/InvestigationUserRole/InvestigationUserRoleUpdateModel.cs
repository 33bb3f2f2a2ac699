/*
 * Input for an investigation role: a required role name, whose label and error text come from
 * ValidationMessages, plus a lead flag.
 */
using System.ComponentModel.DataAnnotations;
using Comet.Model.Resources.ValidationMessages;

namespace Comet.Model.InvestigationUserRole;

public class InvestigationUserRoleUpdateModel
{
    [Display(Name = nameof(ValidationMessages.RoleName), ResourceType = typeof(ValidationMessages))]
    [Required(ErrorMessageResourceName = nameof(ValidationMessages.RequiredError), ErrorMessageResourceType = typeof(ValidationMessages))]
    public string RoleName { get; set; }

    public bool IsLead { get; set; }
}
