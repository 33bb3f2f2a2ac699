/*
 * Backs the tasks modal. InitAsync stores the investigation id, subscribes to the current
 * investigation and to the task list stream, then asks the task service to load that
 * investigation's tasks. Values from those streams set the status flags and Tasks. The flags
 * combine into IsEdit. Complete and delete go through the task service, and delete also passes the
 * stored investigation id. Dispose releases both subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.Investigation;
using Comet.Model.InvestigationTask;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.Investigation.InvestigationTasksModal
{
    public class InvestigationTasksModalViewModel: ViewModelBase, IDisposable
    {
        private readonly IInvestigationStateUiService investigationStateUiService;
        private readonly IInvestigationTaskUiService investigationTaskUiService;

        private Guid investigationId;
        private bool isClosed;
        private bool isArchived;
        private bool isDeleted;
        private List<InvestigationTaskModel> tasks;

        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

        public InvestigationTasksModalViewModel(IInvestigationTaskUiService investigationTaskUiService, IInvestigationStateUiService investigationStateUiService)
        {
            this.investigationTaskUiService = investigationTaskUiService;
            this.investigationStateUiService = investigationStateUiService;
        }

        public List<InvestigationTaskModel> Tasks
        {
            get => tasks;
            set => this.SetValue(ref tasks, value);
        }

        public bool IsClosed
        {
            get => isClosed;
            set => this.SetValue(ref isClosed, value, false);
        }

        public bool IsArchived
        {
            get => isArchived;
            set => this.SetValue(ref isArchived, value, false);
        }

        public bool IsDeleted
        {
            get => isDeleted;
            set => this.SetValue(ref isDeleted, value, false);
        }

        /// <summary>
        /// Editing is allowed only when the investigation is open, not archived and not deleted.
        /// For example, IsClosed false and IsArchived true gives false. The value is computed on
        /// each read and raises no notification of its own.
        /// </summary>
        public bool IsEdit => !IsClosed && !IsArchived && !IsDeleted;

        public async Task CompleteTask(Guid id, InvestigationTaskModel task)
        {
            await investigationTaskUiService.CompleteAsync(id, task);
        }

        public async Task DeleteTask(Guid investigationTaskId)
        {
            // Uses the id stored by InitAsync. Before InitAsync runs, the field still holds its
            // default value.
            await investigationTaskUiService.DeleteAsync(investigationTaskId, investigationId);
        }

        public void Dispose()
        {
            subscriptionSink?.Dispose();
        }

        public async Task InitAsync(Guid investigationId)
        {
            this.investigationId = investigationId;

            subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
            // Both subscriptions are added before LoadTasks, so the list that the load publishes
            // lands in Tasks.
            subscriptionSink.Add(investigationTaskUiService.Tasks.Subscribe(OnNextTasks));

            await investigationTaskUiService.LoadTasks(investigationId);
        }

        private void OnNextInvestigation(InvestigationModel investigation)
        {
            // The investigation's Archived property maps to IsArchived. A null investigation would
            // throw here.
            IsClosed = investigation.IsClosed;
            IsArchived = investigation.Archived;
            IsDeleted = investigation.IsDeleted;
        }

        private void OnNextTasks(List<InvestigationTaskModel> tasks)
        {
            // The published list is assigned as is, and the Tasks setter raises the change
            // notification.
            Tasks = tasks;
        }
    }
}
