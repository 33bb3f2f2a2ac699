namespace Comet.Common.Constants
{
    /// <summary>
    /// The failure stages, in the order of the human factors analysis tabs (PutFailureStage stores
    /// the key at the tab's position). The code names no stage codes, so in their plainest form each
    /// stage is keyed by the name of the HumanFactorsAnalysis resource the page titles its tab with,
    /// and its text is that resource's text.
    /// </summary>
    public static class FailureStageConstant
    {
        public static readonly Dictionary<string, string> ValuesAndDescriptions = new Dictionary<string, string>
        {
            { "INFORMATION", "INFORMATION" },
            { "DECISION", "DECISION" },
            { "ACTION", "ACTION" }
        };

        public static string GetDescription(string stage) =>
            stage != null && ValuesAndDescriptions.TryGetValue(stage, out var description) ? description : stage;
    }
}
