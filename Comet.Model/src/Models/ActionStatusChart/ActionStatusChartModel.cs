/*
 * One chart slice: a name, a count and a colour string.
 */
namespace Comet.Model.Models.ActionStatusChart;

public class ActionStatusChartModel
{
    public string Name { get; set; }
    public int Count { get; set; }
    public string Colour { get; set; }
}
