/*
 * Keeps the time log of one investigation as a replayed stream and writes it through the time-log
 * REST service. Both create and update send the model and then refetch the log by investigation
 * id, so after each write the stream shows what the server returns.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Comet.Model.InvestigationTimeLog;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;

namespace Comet.Services
{
    public class InvestigationTimeLogUiService : IInvestigationTimeLogUiService
    {
        private readonly IInvestigationTimeLogRestService
            investigationTimeLogRestService;

        /// <summary>
        /// Holds one value, so a late subscriber gets the most recently loaded time log.
        /// </summary>
        private readonly ReplaySubject<InvestigationTimeLogModel> timeLogSubject
            = new ReplaySubject<InvestigationTimeLogModel>(1);

        public InvestigationTimeLogUiService(
            IInvestigationTimeLogRestService investigationTimeLogRestService)
        {
            this.investigationTimeLogRestService
                = investigationTimeLogRestService;
        }

        public IObservable<InvestigationTimeLogModel> TimeLog
            => this.timeLogSubject.AsObservable();

        public async Task CreateTimeLogAsync(
            InvestigationTimeLogUpdateModel model)
        {
            // The POST result is ignored, and the reload below runs whatever the outcome.
            await this.investigationTimeLogRestService.PostAsync(model);
            await this.LoadTimeLogAsync(model.InvestigationId);
        }

        public async Task LoadTimeLogAsync(Guid investigationId)
        {
            InvestigationTimeLogModel timeLogModel =
                await this.investigationTimeLogRestService
                    .GetByInvestigationIdAsync(investigationId);

            this.timeLogSubject.OnNext(timeLogModel);
        }

        public async Task UpdateTimeLogAsync(
            InvestigationTimeLogUpdateModel model)
        {
            // The log is addressed by its investigation id, the same key used to fetch it.
            await this.investigationTimeLogRestService.PutAsync(
                model.InvestigationId, model);

            await this.LoadTimeLogAsync(model.InvestigationId);
        }
    }
}
