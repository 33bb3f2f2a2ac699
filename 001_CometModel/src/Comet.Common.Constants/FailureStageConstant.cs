namespace Comet.Common.Constants
{
    /// <summary>
    /// The failure stage identification codes. The code base names none of them and gives no text for them, so a code's
    /// description is the code itself.
    /// </summary>
    public static class FailureStageConstant
    {
        public static readonly Dictionary<string, string> ValuesAndDescriptions = new Dictionary<string, string>();

        public static string GetDescription(string stage) =>
            stage != null && ValuesAndDescriptions.TryGetValue(stage, out var description) ? description : stage;
    }
}
