/*
 * Declares glossary term calls. Unlike most of the other interfaces, GetByIdAsync returns
 * GlossaryTermModel rather than an update model.
 */
using Comet.Model.Models.GlossaryTerm;
using Comet.Shared.Abstractions;

namespace Comet.RestServices.Interfaces
{
    public interface IGlossaryTermRestService : ITransientService
    {
        Task<List<GlossaryTermModel>> GetAllAsync();
        Task<GlossaryTermModel> GetByIdAsync(Guid id);
        Task<GlossaryTermModel> PostAsync(GlossaryTermUpdateModel model);
        Task<GlossaryTermModel> PutAsync(Guid id, GlossaryTermUpdateModel model);
        Task DeleteAsync(Guid id);
    }
}
