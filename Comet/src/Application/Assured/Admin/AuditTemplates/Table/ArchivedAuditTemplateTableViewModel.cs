/*
 * Holds the archived audit templates shown in a table and keeps them in step with the audit
 * template service. InitAsync loads the list. Unarchiving replaces the whole list with whatever
 * the service's toggle call returns, so the table shows the service's result rather than a locally
 * edited copy. Creating a template only navigates away.
 */
using Comet.Model.AuditTemplate;
using Comet.Shared.Abstractions;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Shared.Services.Interfaces;

namespace Comet.Application.Assured.Admin.AuditTemplates.Table
{
    public class ArchivedAuditTemplateTableViewModel : ViewModelBase
    {
        /// <summary>
        /// Null until LoadArchivedTemplates completes, so the view must handle a missing list
        /// before InitAsync finishes.
        /// </summary>
        private List<AuditTemplateModel> archivedAuditTemplates;
        public List<AuditTemplateModel> ArchivedAuditTemplates 
        {
            get { return archivedAuditTemplates; }
            set { SetValue(ref archivedAuditTemplates, value, true); }
        }

        private readonly IAuditTemplateUiService auditTemplateUiService;
        private readonly INavigationUiService navigationUiService;

        public ArchivedAuditTemplateTableViewModel(IAuditTemplateUiService auditTemplateUiService, INavigationUiService navigationUiService)
        {
            this.auditTemplateUiService = auditTemplateUiService;
            this.navigationUiService = navigationUiService;
        }

        public void CreateTemplate()
        {
            navigationUiService.NavigateToAuditTemplate();
        }

        public async Task InitAsync() {
            await LoadArchivedTemplates();
        }

        public async Task LoadArchivedTemplates()
        {
            ArchivedAuditTemplates = await auditTemplateUiService.GetArchivedAuditTemplates();
        }

        public async Task UnarchiveAuditTemplate(Guid templateId)
        {
            // The active-template table uses the same toggle call to archive. Its returned list
            // replaces ArchivedAuditTemplates as a whole.
            ArchivedAuditTemplates = await auditTemplateUiService.ToggleTemplateArchived(templateId);
        }
    }
}
