/*
 * Keeps the latest hazard list in a replay subject for UI subscribers and forwards hazard
 * operations to the hazard REST service. Create and update await their REST call and then
 * LoadHazards, so subscribers receive the refreshed list. Reading by id passes straight through.
 */
using Comet.Model.Hazard;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace Comet.Services
{
    public class HazardUiService : IHazardUiService, IUiService
    {
        private readonly IHazardRestService hazardRestService;
        private readonly ReplaySubject<IEnumerable<HazardModel>> hazardsSubject = new(1);
        public HazardUiService(IHazardRestService hazardRestService)
        {
            this.hazardRestService = hazardRestService;
        }
        public IObservable<IEnumerable<HazardModel>> Hazards => hazardsSubject.AsObservable();

        public async Task LoadHazards()
        {
            var response = await this.hazardRestService.GetAllAsync();
            // The fetched sequence is published as is, without ToList, so subscribers get the REST
            // service's object itself.
            this.hazardsSubject.OnNext(response);
        }

        public async Task CreateHazard(HazardUpdateModel hazard)
        {
            await this.hazardRestService.PostAsync(hazard);
            await this.LoadHazards();
        }

        public async Task UpdateHazard(Guid hazardId, HazardUpdateModel hazard)
        {
            await this.hazardRestService.PutAsync(hazardId, hazard);
            await this.LoadHazards();
        }

        public async Task<HazardUpdateModel> GetHazardById(Guid hazardId)
        {
            return await this.hazardRestService.GetByIdAsync(hazardId);
        }

        /// <summary>
        /// Deleting does not reload, so Hazards still replays the old list until LoadHazards is
        /// called again.
        /// </summary>
        public async Task DeleteHazard(Guid hazardId)
        {
            await this.hazardRestService.DeleteAsync(hazardId);
        }
    }
}
