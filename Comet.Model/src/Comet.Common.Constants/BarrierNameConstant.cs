namespace Comet.Common.Constants
{
    /// <summary>
    /// What a barrier is called on the pages: "Barrier", or "Control Measure" for quality
    /// investigations. The name is shown as given.
    /// </summary>
    public static class BarrierNameConstant
    {
        public static string GetDescription(string name) => name;
    }
}
