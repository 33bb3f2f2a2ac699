/*
 * Keeps a replayed list of glossary terms for UI subscribers and forwards CRUD calls to the
 * glossary REST service. Create, update and delete await their REST call. LoadAsync then fetches
 * all terms and pushes them to GlossaryTerms before the call's own result is returned. GetAllAsync
 * and GetByIdAsync only read and never publish.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.Models.GlossaryTerm;
using Comet.RestServices.Interfaces;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace Comet.Services
{
    public class GlossaryTermUiService : IGlossaryTermUiService, IUiService
    {
        private readonly IGlossaryTermRestService glossaryTermRestService;
        public IObservable<List<GlossaryTermModel>> GlossaryTerms => glossaryTermSubject.AsObservable();
        /// <summary>
        /// Buffer size 1 replays just the most recent list to each new subscriber.
        /// </summary>
        private readonly ReplaySubject<List<GlossaryTermModel>> glossaryTermSubject = new(1);
        public GlossaryTermUiService(IGlossaryTermRestService glossaryTermRestService)
        {
            this.glossaryTermRestService = glossaryTermRestService;
        }

        public async Task<GlossaryTermModel> CreateNewAsync(GlossaryTermUpdateModel model)
        {
            var response = await this.glossaryTermRestService.PostAsync(model);
            await LoadAsync();
            return response;
        }

        public async Task LoadAsync()
        {
            var taxonomyTerms = await this.glossaryTermRestService.GetAllAsync();
            // ToList copies the fetched terms into a List for the subject. A null result would
            // make ToList throw, unlike GetAllAsync below.
            this.glossaryTermSubject.OnNext(taxonomyTerms.ToList());
        }

        public async Task<List<GlossaryTermModel>> GetAllAsync()
        {
            // await binds before ??, so a null response becomes an empty list rather than null.
            return await this.glossaryTermRestService.GetAllAsync() ?? new List<GlossaryTermModel>();
        }

        public Task<GlossaryTermModel> GetByIdAsync(Guid id)
        {
            return this.glossaryTermRestService.GetByIdAsync(id);
        }

        public async Task<GlossaryTermModel> UpdateAsync(Guid id, GlossaryTermUpdateModel model)
        {
            var response = await this.glossaryTermRestService.PutAsync(id, model);
            await LoadAsync();
            return response;
        }

        public async Task DeleteAsync(Guid id)
        {
            await this.glossaryTermRestService.DeleteAsync(id);
            await LoadAsync();
        }
    }
}
