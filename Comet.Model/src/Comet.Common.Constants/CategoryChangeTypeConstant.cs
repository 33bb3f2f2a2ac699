namespace Comet.Common.Constants
{
    /// <summary>
    /// The category codes of an investigation change. The code base names none of them, so this
    /// is the plainest working list: the five COMET categories, keyed and named as
    /// RootCauseConstant.SuperCategories. An unknown code's description is the code itself.
    /// </summary>
    public static class CategoryChangeTypeConstant
    {
        public class CategoryChangeType
        {
            public string Key { get; set; }
            public string Value { get; set; }
        }

        private static readonly Dictionary<string, string> ValuesAndDescriptions = RootCauseConstant.SuperCategories;

        public static IEnumerable<CategoryChangeType> GetValuesAndDescriptionsToList =>
            ValuesAndDescriptions.Select(x => new CategoryChangeType { Key = x.Key, Value = x.Value });

        public static string GetDescription(string category) =>
            category != null && ValuesAndDescriptions.TryGetValue(category, out var description) ? description : category;
    }
}
