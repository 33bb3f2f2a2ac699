using Comet.Model.InvestigationTimeLog;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Client-side contract for an investigation's single time log, which is created once and then
    /// updated.
    /// </summary>
    public interface IInvestigationTimeLogUiService : IUiService
    {
        /// <summary>
        /// Time log of the current investigation
        /// </summary>
        IObservable<InvestigationTimeLogModel> TimeLog { get; }

        /// <summary>
        /// Creates a timeLog on an investigation
        /// </summary>
        /// <param name="model"></param>
        Task CreateTimeLogAsync(InvestigationTimeLogUpdateModel model);

        /// <summary>
        /// Loads the time log of the given investigation
        /// </summary>
        Task LoadTimeLogAsync(Guid investigationId);

        /// <summary>
        /// Updates a timeLog on an investigation
        /// </summary>
        /// <param name="model"></param>
        Task UpdateTimeLogAsync(InvestigationTimeLogUpdateModel model);
    }
}
