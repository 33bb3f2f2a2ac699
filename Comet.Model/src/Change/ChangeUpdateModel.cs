/*
 * Editable change fields whose display names and validation messages come from the
 * ValidationMessages resources, so they follow the resource culture.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Change
{
    public class ChangeUpdateModel
    {
        /// <summary>
        /// RequiredError and StringLengthError are resource keys; if they are renamed in the
        /// resource file without updating these attributes, message lookup breaks.
        /// </summary>
        [Display(Name = "Category", ResourceType = typeof(Resources.ValidationMessages.ValidationMessages))]
        [Required(ErrorMessageResourceName = "RequiredError", ErrorMessageResourceType = typeof(Resources.ValidationMessages.ValidationMessages))]
        [StringLength(255, ErrorMessageResourceName = "StringLengthError", ErrorMessageResourceType = typeof(Resources.ValidationMessages.ValidationMessages))]
        public string Category { get; set; }

        [Display(Name = "Name", ResourceType = typeof(Resources.ValidationMessages.ValidationMessages))]
        [Required(ErrorMessageResourceName = "RequiredError", ErrorMessageResourceType = typeof(Resources.ValidationMessages.ValidationMessages))]
        [StringLength(255, ErrorMessageResourceName = "StringLengthError", ErrorMessageResourceType = typeof(Resources.ValidationMessages.ValidationMessages))]
        public string Name { get; set; }
    }
}
