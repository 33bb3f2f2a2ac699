/*
 * Stores one constraint between two items of an investigation's SidChart, with the source and
 * target item ids and the constraint held as a string.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.SidChart
{
    public class SidChartConstraintModel
    {
        [Key]
        public Guid SidChartConstraintId { get; set; }
        public Guid InvestigationId { get; set; }
        public Guid SourceItemId { get; set; }
        public Guid TargetItemId { get; set; }
        public string Constraint { get; set; }
    }
}
