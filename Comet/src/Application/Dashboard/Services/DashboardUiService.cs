/*
 * Shared dashboard state. It keeps the latest investigation filter and the latest report in
 * one-slot replay subjects, so late subscribers get the current value immediately. It wraps each
 * REST mutation so that a report reload follows it.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Comet.Application.Dashboard.Services.Interface;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.Investigation;

namespace Comet.Application.Dashboard.Services
{
    public class DashboardUiService : IDashboardUiService
    {
        private readonly IInvestigationRestService investigationRestService;
        /// <summary>
        /// A buffer of 1 keeps only the most recent value, null included, and replays it to every
        /// new subscriber.
        /// </summary>
        private readonly ReplaySubject<object> investigationFilterSubject = new ReplaySubject<object>(1);
        private readonly ReplaySubject<List<DashboardCategoryModel>> reportSubject = new ReplaySubject<List<DashboardCategoryModel>>(1);

        public DashboardUiService(IInvestigationRestService investigationRestService)
        {
            this.investigationRestService = investigationRestService;
        }


        /// <summary>
        /// AsObservable hides the subject, so subscribers can read values but not push them.
        /// </summary>
        public IObservable<object> InvestigationFilter => investigationFilterSubject.AsObservable();
        public IObservable<List<DashboardCategoryModel>> Report => reportSubject.AsObservable();


        /// <summary>
        /// If the REST call throws, the exception propagates and the reload is skipped; the same
        /// holds for the methods below.
        /// </summary>
        public async Task ArchiveInvestigationAsync(Guid investigationId)
        {
            await investigationRestService.ArchiveInvestigation(investigationId);
            await LoadReportAsync();
        }

        public async Task RestoreInvestigationAsync(Guid investigationId)
        {
            await investigationRestService.RestoreInvestigation(investigationId);
            await LoadReportAsync();
        }

        public async Task AssignUserToInvestigationAsync(Guid investigationId, Guid userId)
        {
            await investigationRestService.AssignUser(investigationId, userId);
            await LoadReportAsync();
        }

        public async Task DeleteUnassignedInvestigationAsync(Guid investigationId)
        {
            await investigationRestService.DeleteInvestigation(investigationId);
            await LoadReportAsync();
        }

        public void SetInvestigationFilter(object filter)
        {
            investigationFilterSubject.OnNext(filter);
        }

        public async Task LoadReportAsync()
        {
            var report = await investigationRestService.GetReport();

            // A null report is not published, so subscribers keep the previous one.
            if (report != null)
                reportSubject.OnNext(report);
        }
    }
}
