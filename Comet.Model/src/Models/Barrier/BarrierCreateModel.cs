/*
 * Input for creating a barrier through IBarrier; both the barrier text and the reference are
 * required.
 */
using System.ComponentModel.DataAnnotations;
using Comet.Model.Models.Interface;

namespace Comet.Model.Models.Barrier;

public class BarrierCreateModel : IBarrier
{
    [Required]
    public string Barrier { get; set; }
    [Required]
    public string? Reference { get; set; }
}
