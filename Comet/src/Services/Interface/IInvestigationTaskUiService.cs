using System.Collections.Generic;
using Comet.Model.InvestigationTask;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Client-side contract for investigation tasks, published through Tasks.
    /// </summary>
    public interface IInvestigationTaskUiService : IUiService
    {
        /// <summary>
        /// Tasks of the current investigation
        /// </summary>
        IObservable<List<InvestigationTaskModel>> Tasks { get; }

        /// <summary>
        /// Completes a task
        /// </summary>
        /// <param name="investigationTaskId"></param>
        /// <param name="investigationTask"></param>
        /// <returns></returns>
        Task CompleteAsync(Guid investigationTaskId, InvestigationTaskModel investigationTask);

        /// <summary>
        /// Creates a task on an investigation
        /// </summary>
        /// <param name="investigationTask"></param>
        Task CreateTaskAsync(InvestigationTaskUpdateModel investigationTask);

        /// <summary>
        /// Deletes a task from an investigation
        /// </summary>
        /// <param name="investigationTaskId"></param>
        /// <param name="investigationId"></param>
        /// <returns></returns>
        Task DeleteAsync(Guid investigationTaskId, Guid investigationId);

        /// <summary>
        /// Loads the tasks of the given investigation
        /// </summary>
        Task LoadTasks(Guid investigationId);
    }
}
