/*
 * Contract for a note with an influence level, evidence, questions and a code.
 */
using Comet.Common.Enums;

namespace Comet.Model.Models.Interface;

public interface INote
{
    InfluenceEnum.Influence Influence { get; set; }
    string Evidence { get; set; }
    string Questions { get; set; }
    string Code { get; set; }
}
