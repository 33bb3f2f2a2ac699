/*
 * Affected party record; validation requires a name of at most 255 characters and both timestamps,
 * and FteReportable is a plain flag.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.AffectedParty;

public class AffectedPartyModel
{
    public Guid AffectedPartyId { get; set; }

    [Required] [StringLength(255)] public string Name { get; set; }

    [Required] public DateTime Modified { get; set; }

    [Required] public DateTime Created { get; set; }

    public bool FteReportable { get; set; }
}
