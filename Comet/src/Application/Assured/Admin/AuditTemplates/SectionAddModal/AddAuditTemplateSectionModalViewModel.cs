/*
 * Holds the form state for adding an audit template section: a new section model bound to an
 * EditContext, the id of the owning template, and the dialog to close. Init must run before
 * SaveSection, because SaveSection uses the stored template id and dialog reference. SaveSection
 * validates the form, sets the template id on the section, creates the section through the UI
 * service and then closes the dialog.
 */
using Comet.Application.Assured.Services.Interfaces;
using Comet.DialogSystem;
using Comet.Model.AuditTemplateSection;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Admin.AuditTemplates.SectionAddModal;

public class AddAuditTemplateSectionModalViewModel : ViewModelBase, IDisposable
{
    private readonly IAuditTemplateUiService templateUiService;
    private readonly CompositeDisposable subscriptionSink = new();
    private EditContext editContext;
    private ModalDialogReference modalDialogReference;
    private AuditTemplateSectionModel section;
    private Guid auditTemplateId;

    public AddAuditTemplateSectionModalViewModel(IAuditTemplateUiService templateUiService)
    {
        this.templateUiService = templateUiService;
        Section = new AuditTemplateSectionModel();
        EditContext = new EditContext(Section);
    }

    public EditContext EditContext
    {
        get => editContext;
        set => SetValue(ref editContext, value);
    }

    public AuditTemplateSectionModel Section
    {
        get => section;
        set => SetValue(ref section, value);
    }

    public void Dispose()
    {
        subscriptionSink?.Dispose();
    }

    public void Init(ModalDialogReference modalDialogReference, Guid auditTemplateId)
    {
        this.modalDialogReference = modalDialogReference;
        this.auditTemplateId = auditTemplateId;

        // Replaces the model built in the constructor, so the form starts empty on every Init. The
        // EditContext is rebuilt because an EditContext is bound to one model instance.
        Section = new AuditTemplateSectionModel();
        EditContext = new EditContext(Section);
    }

    public async Task SaveSection()
    {
        // If validation fails, nothing is sent and the dialog stays open.
        if (editContext.Validate())
        {
            // The template id is set only at save time, so the model that was validated does not
            // carry it yet.
            section.AuditTemplateId = auditTemplateId;
            await templateUiService.CreateTemplateSectionAsync(section);
            modalDialogReference.Close();
        }
    }
}
