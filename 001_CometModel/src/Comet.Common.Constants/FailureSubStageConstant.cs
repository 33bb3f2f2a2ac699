namespace Comet.Common.Constants
{
    /// <summary>
    /// The failure sub-stage identification codes. The code base names none of them and gives no text for them, so a code's
    /// description is the code itself.
    /// </summary>
    public static class FailureSubStageConstant
    {
        private static readonly Dictionary<string, string> ValuesAndDescriptions = new Dictionary<string, string>();

        public static string GetDescription(string subStage) =>
            subStage != null && ValuesAndDescriptions.TryGetValue(subStage, out var description) ? description : subStage;
    }
}
