namespace Comet.Common.Enums
{
    /// <summary>
    /// How a note bears on a finding; None is the default.
    /// </summary>
    public static class InfluenceEnum
    {
        public enum Influence
        {
            None,
            Positive,
            Negative,
            // The audit notepad's buttons send Positive and Negative; its view model reads them as Support and Work.
            Support = Positive,
            Work = Negative,
            Likelihood,
            Credibility,
            Barriers
        }
    }
}
