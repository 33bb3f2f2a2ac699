/*
 * Bundles an investigation name with five separate lists of ExtensionCategoryQuestionModel. None
 * of the lists is initialised, so each stays null until it is assigned.
 */
using Comet.Model.ExtensionCategoryQuestion;

namespace Comet.Model.Findings;

public class FindingsPrintModel
{
    public string InvestigationName { get; set; }
    public List<ExtensionCategoryQuestionModel> Barriers { get; set; }
    public List<ExtensionCategoryQuestionModel> Changes { get; set; }
    public List<ExtensionCategoryQuestionModel> HumanFactors { get; set; }
    public List<ExtensionCategoryQuestionModel> Events { get; set; }
    public List<ExtensionCategoryQuestionModel> Datas { get; set; }
}
