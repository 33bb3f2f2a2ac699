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
            Support,
            Work,
            Likelihood,
            Credibility,
            Barriers
        }
    }
}
