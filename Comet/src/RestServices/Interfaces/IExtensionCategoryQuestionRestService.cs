/*
 * Declares the consideration calls for one extension investigation. Question lists and info item
 * note lists are both read by that investigation's id, while ToggleAnswerConsidered is called with
 * a single question's id.
 */
using Comet.Model.ExtensionCategoryQuestion;
using Comet.Model.ExtensionInfoItemNote;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces
{
    public interface IExtensionCategoryQuestionRestService : ITransientService
    {
        Task<List<ExtensionCategoryQuestionModel>> GetConsiderations(Guid extensionInvestigationId);
        Task<List<ExtensionInfoItemNoteModel>> GetInfoItemConsiderations(Guid extensionInvestigationId);
        Task ToggleAnswerConsidered(Guid extensionCategoryQuestionId);
    }
}
