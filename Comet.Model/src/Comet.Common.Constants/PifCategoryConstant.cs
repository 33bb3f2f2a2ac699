namespace Comet.Common.Constants
{
    /// <summary>
    /// Performance influencing factor categories (PerformanceFactorModel.PerformanceFactorCategory),
    /// in the order of the PIF card's tabs: job, individual, organisational.
    /// </summary>
    public static class PifCategoryConstant
    {
        public static readonly Dictionary<string, string> ValuesAndDescriptions = new Dictionary<string, string>
        {
            { "JOB", "Job" },
            { "IND", "Individual" },
            { "ORG", "Organisational" }
        };
    }
}
