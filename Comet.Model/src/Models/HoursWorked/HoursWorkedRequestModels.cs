/*
 * Request models for hours worked: a location and month to post, and a per-party hours entry for
 * one date.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.HoursWorked;

public class HoursWorkedPostRequestModel
{
    public Guid LocationId { get; set; }

    public DateOnly Month { get; set; }
}

public class HoursWorkedUpdateModel
{
    [Required]
    public Guid LocationId { get; set; }

    [Required]
    public Guid AffectedPartyId { get; set; }

    /// <summary>
    /// Nullable so that Required rejects a missing hours value; a non-nullable int would always
    /// pass.
    /// </summary>
    [Required]
    public int? Hours { get; set; }

    [Required]
    public DateOnly Date { get; set; }

    public string LocationName { get; set; }

    public string AffectedPartyName { get; set; }
}
