/*
 * Declares the dashboard UI contract: an observable report of dashboard categories, an observable
 * filter, and async calls that load the report and archive, restore, assign or delete
 * investigations by id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Model.Investigation;
using Comet.Shared.Abstractions;

namespace Comet.Application.Dashboard.Services.Interface
{
    public interface IDashboardUiService : IUiService
    {
        /// <summary>
        /// Typed as object, so this contract fixes no filter shape. SetInvestigationFilter accepts
        /// any object, and subscribers must cast whatever value arrives.
        /// </summary>
        public IObservable<object> InvestigationFilter { get; }

        public IObservable<List<DashboardCategoryModel>> Report { get; }

        public Task LoadReportAsync();
        public Task ArchiveInvestigationAsync(Guid investigationId);
        public Task RestoreInvestigationAsync(Guid investigationId);

        public Task AssignUserToInvestigationAsync(Guid investigationId, Guid userId);

        public Task DeleteUnassignedInvestigationAsync(Guid investigationId);

        void SetInvestigationFilter(object filter);
    }
}
