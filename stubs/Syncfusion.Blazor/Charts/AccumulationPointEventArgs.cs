// Stand-in for Syncfusion.Blazor.Charts.AccumulationPointEventArgs: the point of an accumulation chart that was clicked.
namespace Syncfusion.Blazor.Charts
{
    public class AccumulationPointEventArgs
    {
        public AccumulationPoints Point { get; set; }
    }

    public class AccumulationPoints
    {
        /// <summary>
        /// The value of the series' XName property for this point.
        /// </summary>
        public object X { get; set; }

        public double Y { get; set; }
    }
}
