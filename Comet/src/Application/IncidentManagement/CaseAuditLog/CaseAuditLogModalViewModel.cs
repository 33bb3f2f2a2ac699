/*
 * Holds the case id for the audit log dialog and, on each grid page request, fetches that case's
 * log page from the case REST service.
 */
using Comet.Model.AuditLog;
using Comet.Model.Models.Paging;
using Comet.RestServices.Interfaces;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Threading.Tasks;

namespace Comet.Application.IncidentManagement.CaseAuditLog
{
    public class CaseAuditLogModalViewModel : ViewModelBase
    {
        private List<AuditLogModel> caseAuditLog;
        private readonly ICaseRestService caseRestService;
        private Guid CaseId;
        public CaseAuditLogModalViewModel(ICaseRestService caseRestService)
        {
            this.caseRestService = caseRestService;
        }
        public List<AuditLogModel> CaseAuditLog
        {
            get => caseAuditLog;
            // SetValue comes from ViewModelBase; the dialog re-renders on this view model's
            // PropertyChanged events.
            set => SetValue(ref caseAuditLog, value);
        }


        public void Init(Guid caseId)
        {
            // Only stores the id; no data is loaded until the grid requests a page.
            CaseId = caseId;
        }

        public async Task<PagedModel<AuditLogModel>> GetPagedCaseLog(PagedRequestModel request)
        {
            // Passes the grid's paging request through with the stored case id and returns the
            // service's paged result as is.
            return await caseRestService.GetCaseAuditLogByCaseId(request, CaseId);
        }

    }
}
