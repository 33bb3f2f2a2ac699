namespace Comet.Common.Constants
{
    /// <summary>
    /// The data set category (incident type) codes. The code base names none of them and gives no text for them, so a code's
    /// description is the code itself.
    /// </summary>
    public static class DataSetCategoryConstant
    {
        private static readonly Dictionary<string, string> ValuesAndDescriptions = new Dictionary<string, string>();

        public static string GetDescription(string category) =>
            category != null && ValuesAndDescriptions.TryGetValue(category, out var description) ? description : category;
    }
}
