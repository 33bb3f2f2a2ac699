/*
 * The id is nullable, so Required fails when no change is selected.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.Change;

public class ChangeSelectionModel
{
    [Required(ErrorMessage = "Please select a change")]
    public Guid? InvestigationChangeId { get; set; }
}
