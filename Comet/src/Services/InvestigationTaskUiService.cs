/*
 * Keeps the task list of the open investigation as a replayed stream and makes task changes
 * through the task REST service. The list is refetched for that investigation, and the shared
 * investigation state then refreshed, after a create or complete that returns a task and after
 * every delete.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.InvestigationTask;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;

namespace Comet.Services
{
    public class InvestigationTaskUiService : IInvestigationTaskUiService
    {
        private readonly IInvestigationStateUiService investigationStateUiService;

        private readonly IInvestigationTaskRestService
            investigationTaskRestService;

        /// <summary>
        /// Buffer of one: subscribers that join later get only the most recent task list.
        /// </summary>
        private readonly ReplaySubject<List<InvestigationTaskModel>> tasksSubject
            = new ReplaySubject<List<InvestigationTaskModel>>(1);

        public InvestigationTaskUiService(
            IInvestigationTaskRestService
                investigationTaskRestService,
            IInvestigationStateUiService investigationStateUiService)
        {
            this.investigationTaskRestService
                = investigationTaskRestService;
            this.investigationStateUiService = investigationStateUiService;
        }

        public IObservable<List<InvestigationTaskModel>> Tasks
            => this.tasksSubject.AsObservable();

        public async Task CreateTaskAsync(
            InvestigationTaskUpdateModel investigationTask)
        {
            InvestigationTaskModel task =
                await this.investigationTaskRestService.PostAsync(investigationTask);

            if (task != null)
            {
                // The investigation id comes from the update model the caller sent, not from the
                // returned task.
                await this.LoadTasks(investigationTask.InvestigationId);
                await this.investigationStateUiService
                    .RefreshInvestigationAsync();
            }
        }

        public async Task CompleteAsync(Guid investigationTaskId,
            InvestigationTaskModel investigationTask)
        {
            InvestigationTaskModel task =
                await this.investigationTaskRestService.CompleteAsync(
                    investigationTaskId, investigationTask);

            if (task != null)
            {
                // The list is reloaded for the investigation named in the caller's model.
                await this.LoadTasks(investigationTask.InvestigationId);
                await this.investigationStateUiService
                    .RefreshInvestigationAsync();
            }
        }

        public async Task DeleteAsync(Guid investigationTaskId,
            Guid investigationId)
        {
            // The delete returns no result, so the reload and refresh below run whether or not the
            // server removed the task.
            await this.investigationTaskRestService.DeleteAsync(
                investigationTaskId);
            await this.LoadTasks(investigationId);
            await this.investigationStateUiService
                .RefreshInvestigationAsync();
        }

        public async Task LoadTasks(Guid investigationId)
        {
            List<InvestigationTaskModel> tasks =
                await this.investigationTaskRestService.GetAllByInvestigationIdAsync(
                    investigationId);

            // Whatever the REST call returns is published, including null, which subscribers then
            // receive as the current list.
            this.tasksSubject.OnNext(tasks);
        }
    }
}
