/*
 * Shared barrier fields: required barrier text and an optional reference.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.Barrier;

public class BarrierBase
{
    [Required]
    public string Barrier { get; set; }

    public string Reference { get; set; }
}
