/*
 * Backs the table of active audit templates. InitAsync loads the list, and delete, archive and
 * clone each replace the whole list with the list their call returns. Delete asks for a yes/no
 * confirmation first. Navigation opens the template page, without an id for creation and with the
 * template id for an existing template.
 */
using Comet.Model.AuditTemplate;
using Comet.Shared.Abstractions;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Shared.Services.Interfaces;

namespace Comet.Application.Assured.Admin.AuditTemplates.Table
{
    public class AuditTemplateTableViewModel : ViewModelBase
    {
        /// <summary>
        /// Null until InitAsync completes.
        /// </summary>
        private List<AuditTemplateModel> auditTemplates;
        public List<AuditTemplateModel> AuditTemplates 
        {
            get { return auditTemplates; }
            set { SetValue(ref auditTemplates, value, true); }
        }

        private readonly IAssuredModalUiService assuredModalUiService;
        private readonly INavigationUiService navigationUiService;
        private readonly IAuditTemplateUiService auditTemplateUiService;

        public AuditTemplateTableViewModel(IAuditTemplateUiService auditTemplateUiService, INavigationUiService navigationUiService, IAssuredModalUiService assuredModalUiService)
        {
            this.auditTemplateUiService = auditTemplateUiService;
            this.navigationUiService = navigationUiService;
            this.assuredModalUiService = assuredModalUiService;
        }

        public void CreateTemplate()
        {
            navigationUiService.NavigateToAuditTemplate();
        }

        public async Task DeleteTemplate(Guid id)
        {
            // The service is called only when the user confirms. A declined prompt leaves
            // AuditTemplates untouched.
            var res = await assuredModalUiService.ConfirmYesNoAsync("Delete this template?", "Are you sure you want to delete this template?");
            if (res)
            {
                AuditTemplates = await auditTemplateUiService.DeleteAuditTemplateAsync(id);
            }
        }

        public async Task ArchiveTemplate(Guid templateId)
        {
            // The same toggle call that the archived table uses to unarchive. The returned list
            // becomes the new table contents.
            AuditTemplates = await auditTemplateUiService.ToggleTemplateArchived(templateId);
        }

        public async Task ShowCloneTemplateModal(Guid auditTemplateId)
        {
            // Whatever the copy-template modal call returns is assigned directly as the new list.
            AuditTemplates = await assuredModalUiService.ShowCopyTemplateModal(auditTemplateId);
        }

        public async Task InitAsync()
        {
            AuditTemplates = await auditTemplateUiService.GetAuditTemplates();
        }

        public void NavigateToAuditTemplatePage(Guid templateId)
        {
            navigationUiService.NavigateToAuditTemplate(templateId);
        }
    }
}
