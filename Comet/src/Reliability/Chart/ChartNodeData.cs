/*
 * Pairs a SidChartNodeModel with an untyped payload carried alongside it.
 */
using Comet.Model.Models.SidChart;

namespace Comet.Reliability.Chart
{
    public class ChartNodeData
    {
        public SidChartNodeModel SidChartNode { get; set; }
        public object Data { get; set; }
    }
}
