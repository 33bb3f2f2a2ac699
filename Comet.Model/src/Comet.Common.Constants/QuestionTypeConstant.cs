namespace Comet.Common.Constants
{
    /// <summary>
    /// The answer types of an incident question: the codes QuestionSetViewModel.ChangeType switches on,
    /// with the names the question card's tooltip gives them.
    /// </summary>
    public static class QuestionTypeConstant
    {
        private static readonly Dictionary<string, string> ValuesAndDescriptions = new Dictionary<string, string>
        {
            { "TOG", "Toggle" },
            { "TXT", "Text" },
            { "DAT", "Date" },
            { "DRO", "Dropdown" },
            { "NUM", "Number" }
        };

        public static List<LookupItem<string>> GetQuestionTypes() =>
            ValuesAndDescriptions.Select(x => new LookupItem<string> { Value = x.Key, Text = x.Value }).ToList();
    }
}
