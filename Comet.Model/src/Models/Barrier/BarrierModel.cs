/*
 * Stored barrier record that adds a key id and created and modified stamps to BarrierBase;
 * Modified is nullable, unlike Created.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.Barrier;

public class BarrierModel : BarrierBase
{
    [Key]
    public Guid BarrierId { get; set; }

    public DateTime Created { get; set; }

    public string CreatedBy { get; set; }

    public DateTime? Modified { get; set; }

    public string ModifiedBy { get; set; }
}
