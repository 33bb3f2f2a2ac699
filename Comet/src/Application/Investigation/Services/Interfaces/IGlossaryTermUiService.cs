/*
 * Declares glossary term UI operations: an observable term list, async create, fetch by id, fetch
 * all, update and delete. LoadAsync returns nothing, unlike GetAllAsync, which hands the list back
 * to the caller.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;
using Comet.Model.Models.GlossaryTerm;
using Comet.Shared.Abstractions;

namespace Comet.Application.Investigation.Services.Interfaces
{
    public interface IGlossaryTermUiService : IUiService
    {
        IObservable<List<GlossaryTermModel>> GlossaryTerms { get; }
        Task<GlossaryTermModel> CreateNewAsync(GlossaryTermUpdateModel model);
        Task<GlossaryTermModel> GetByIdAsync(Guid id);
        Task<List<GlossaryTermModel>> GetAllAsync();
        Task LoadAsync();
        Task<GlossaryTermModel> UpdateAsync(Guid id, GlossaryTermUpdateModel model);
        Task DeleteAsync(Guid id);
    }
}
