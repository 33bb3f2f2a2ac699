/*
 * Editable consequence name. It is required, and its label and error text come from the
 * ValidationMessages resources.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Consequence
{
    public class ConsequenceUpdateModel
    {
        [Display(Name = "Name", ResourceType = typeof(Resources.ValidationMessages.ValidationMessages))]
        [Required(ErrorMessageResourceName = "RequiredError", ErrorMessageResourceType = typeof(Resources.ValidationMessages.ValidationMessages))]
        public string Name { get; set; }
    }
}
