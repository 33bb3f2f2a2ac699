/*
 * Backs the section-rename modal. InitAsync loads the section by id and copies its name into the
 * editable SectionName property. It then builds an EditContext over this view model, so validation
 * checks SectionName rather than the loaded model. IsSectionLoaded becomes true only after these
 * steps. SaveSection depends on InitAsync having finished, because it uses both EditContext and
 * the loaded section.
 */
using Comet.Application.Assured.Services.Interfaces;
using Comet.DialogSystem;
using Comet.Model.AuditTemplateSection;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Admin.AuditTemplates.SectionEditModal;

public class EditAuditTemplateSectionModalViewModel : ViewModelBase
{
    private readonly IAuditTemplateUiService templateUiService;
    private EditContext editContext;
    private bool isSectionLoaded;

    private ModalDialogReference modalDialogReference;
    private AuditTemplateSectionModel section;

    private string sectionName;


    public EditAuditTemplateSectionModalViewModel(IAuditTemplateUiService templateUiService)
    {
        this.templateUiService = templateUiService;
    }


    public EditContext EditContext
    {
        get => editContext;
        set => SetValue(ref editContext, value);
    }

    public bool IsSectionLoaded
    {
        get => isSectionLoaded;
        set => SetValue(ref isSectionLoaded, value);
    }

    public string SectionName
    {
        get => sectionName;
        set => SetValue(ref sectionName, value);
    }

    public async Task InitAsync(ModalDialogReference modalDialogReference, Guid sectionId)
    {
        this.modalDialogReference = modalDialogReference;
        section = await templateUiService.GetSectionAsync(sectionId);

        SectionName = section.Name;

        // Until this line runs, EditContext is null, so the form must not render or save before
        // IsSectionLoaded is true.
        EditContext = new EditContext(this);
        IsSectionLoaded = true;
    }

    public async Task SaveSection()
    {
        if (EditContext.Validate())
        {
            // The edited name is copied back only after validation passes, so a rejected save
            // leaves the loaded section untouched and the dialog open.
            section.Name = SectionName;
            await templateUiService.UpdateTemplateSectionAsync(section);
            modalDialogReference.Close();
        }
    }
}
