/*
 * Base comment fields: text whose label and required message come from ValidationMessages, plus an
 * unvalidated creation time and author.
 */
using System.ComponentModel.DataAnnotations;
using Comet.Model.Resources.ValidationMessages;

namespace Comet.Model.Models.Comment;

public class CommentModel
{
    [Display(Name = "Comment", ResourceType = typeof(ValidationMessages))]
    [Required(ErrorMessageResourceType = typeof(ValidationMessages), ErrorMessageResourceName = nameof(ValidationMessages.RequiredError))]
    public string Comment { get; set; }
    public DateTime Created { get; set; }
    public string CreatedBy { get; set; }
}
