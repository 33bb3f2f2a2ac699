/*
 * Drives the clone-template form. The constructor wraps a fresh CloneTemplateModel in an
 * EditContext, and Init records the dialog and the source template. Save copies the typed name and
 * source id into the model, validates it, checks that the name is unused, clones the template and
 * closes the dialog with the result. A taken name sets ShowIdenticalNameError and keeps the dialog
 * open.
 */
using Comet.Model.Models.AuditTemplate;
using Comet.Shared.Abstractions;
using Comet.Application.Assured.Services.Interfaces;
using Comet.DialogSystem;
using Microsoft.AspNetCore.Components.Forms;

namespace Comet.Application.Assured.Admin.AuditTemplates.TemplateCloneModal
{
    public class TemplateCloneModalViewModel : ViewModelBase
    {
        private readonly IAuditTemplateUiService templateUiService;
        private EditContext editContext;

        public EditContext EditContext
        {
            get { return editContext; }
            set { SetValue(ref editContext, value); }
        }
        
        private ModalDialogReference modalDialogReference;
        private Guid auditTemplateId;
        private CloneTemplateModel cloneTemplate;

        public string AuditTemplateName
        {
            get { return auditTemplateName; }
            set { SetValue(ref auditTemplateName, value); }
        }

        public CloneTemplateModel CloneTemplate
        {
            get { return cloneTemplate; }
            set { SetValue(ref cloneTemplate, value); }
        }

        public bool ShowIdenticalNameError
        {
            get { return showIdenticalNameError; }
            set { SetValue(ref showIdenticalNameError, value); }
        }

        private string auditTemplateName;
        private bool showIdenticalNameError;

        public TemplateCloneModalViewModel(IAuditTemplateUiService templateUiService)
        {
            this.templateUiService = templateUiService;
            // The field is set directly so that the EditContext below wraps this exact instance.
            // Save mutates that same object, so validation sees its latest values.
            cloneTemplate = new CloneTemplateModel();
            EditContext = new EditContext(CloneTemplate);
        }

        /// <summary>
        /// Must run before Save. Otherwise the dialog reference is null and the source id is
        /// Guid.Empty.
        /// </summary>
        public void Init(ModalDialogReference modalDialogReference, Guid auditTemplateId)
        {
            this.modalDialogReference = modalDialogReference;
            this.auditTemplateId = auditTemplateId;
        }

        public async Task Save() {
            // Both values are copied before Validate because the EditContext validates the model,
            // not AuditTemplateName.
            CloneTemplate.Name = AuditTemplateName;
            CloneTemplate.SourceId = auditTemplateId;
            
            if(EditContext.Validate())
            {
                // The name check runs only after field validation passes.
                var exists = await templateUiService.CheckIfTemplateNameExists(AuditTemplateName);
                if(exists)
                {
                    ShowIdenticalNameError = true;
                    return;
                }
                var result = await templateUiService.CloneTemplate(cloneTemplate);
                // A null result leaves the dialog open without setting any error flag.
                if (result != null)
                {
                    modalDialogReference.Close(ModalDialogResult.Ok(result));
                }
            }
        }
    }
}
