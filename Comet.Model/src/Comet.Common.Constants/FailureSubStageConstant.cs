namespace Comet.Common.Constants
{
    /// <summary>
    /// The failure sub-stage codes the human factors analysis page offers on each stage's tab
    /// (HumanFactorsAnalysis.RenderFailureStage), with the texts of the HumanFactorsAnalysis
    /// resources the page labels them with.
    /// </summary>
    public static class FailureSubStageConstant
    {
        private static readonly Dictionary<string, string> ValuesAndDescriptions = new Dictionary<string, string>
        {
            { "NOT", "Perceive notice anything" },
            { "UND", "Understand anything" },
            { "FOR", "Forecast anything" },
            { "MIS", "Mistake" },
            { "ROV", "Routine" },
            { "SIV", "Situational deviation" },
            { "MAV", "Malicious violation" },
            { "LAP", "Lapse" },
            { "SLP", "Slip" }
        };

        public static string GetDescription(string subStage) =>
            subStage != null && ValuesAndDescriptions.TryGetValue(subStage, out var description) ? description : subStage;
    }
}
