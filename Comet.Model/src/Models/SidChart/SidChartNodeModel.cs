/*
 * Places one investigation item in an investigation's SidChart, with an optional parent node, a
 * level, the ParentOrder and Order numbers, and X and Y offsets held as doubles.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.SidChart
{
    public class SidChartNodeModel
    {
        [Key]
        public Guid SidChartNodeId { get; set; }
        public Guid InvestigationId { get; set; }
        public Guid InvestigationItemId { get; set; }
        public Guid? ParentId { get; set; }
        public int Level { get; set; }
        public int ParentOrder { get; set; }
        public int Order { get; set; }
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }
    }
}
