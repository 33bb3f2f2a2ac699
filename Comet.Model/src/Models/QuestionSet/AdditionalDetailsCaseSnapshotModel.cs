/*
 * Stores one JSON snapshot per case, keyed by the case Guid. Each snapshot has a required type of
 * at most 512 characters and a navigation property to its case.
 */
using Comet.Model.Models.Case;
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.QuestionSet;

public class AdditionalDetailsCaseSnapshotModel
{
    [Key]
    public Guid CaseId { get; set; }

    [Required]
    public string SnapshotJson { get; set; }

    [Required]
    [MaxLength(512)]
    public string SnapshotType { get; set; }

    public virtual CaseModel Case { get; set; }
}
