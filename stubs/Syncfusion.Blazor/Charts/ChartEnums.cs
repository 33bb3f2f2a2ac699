// Stand-in for the chart enums of Syncfusion.Blazor.Charts (axis value types, series types, annotation units and regions, legend and label positions).
namespace Syncfusion.Blazor.Charts
{
    public enum ValueType
    {
        Category,
        DateTimeCategory
    }

    public enum ChartSeriesType
    {
        Column
    }

    public enum Units
    {
        Pixel,
        Percentage
    }

    public enum Regions
    {
        Chart,
        Series
    }

    public enum LegendPosition
    {
        Left,
        Right,
        Bottom
    }

    public enum AccumulationLabelPosition
    {
        Outside
    }

    public enum ConnectorType
    {
        Curve
    }
}
