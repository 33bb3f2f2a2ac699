/*
 * Kinds of scoring set, with explicit numbers so each keeps its value.
 */
namespace Comet.Model.Models.ScoringSet;

public enum ScoringSetType
{
    Findings = 0,
    Risk = 1,
    Competency = 2
}
