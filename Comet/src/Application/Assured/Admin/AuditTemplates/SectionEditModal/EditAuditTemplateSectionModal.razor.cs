/*
 * Code-behind for the modal that renames an existing audit template section. It subscribes to the
 * view model's PropertyChanged to re-render, then loads the section asynchronously by its id.
 */
using Comet.Application.Assured.Admin.AuditTemplates.SectionEditModal;
using Comet.Application.Assured.Services.Interfaces;
using Comet.DialogSystem;
using Comet.Shared;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;
using System;
using System.Threading.Tasks;

namespace Comet.Application.Assured.Admin.AuditTemplates.SectionEditModal;

[Layout(typeof(MainLayout))]
public partial class EditAuditTemplateSectionModal
{
    [Inject] EditAuditTemplateSectionModalViewModel ViewModel { get; set; }

    [Parameter] public ModalDialogReference ModalDialogReference { get; set; }

    [Parameter] public Guid SectionId { get; set; }

    protected override async Task OnInitializedAsync()
    {
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };

        // The subscription comes before this await, so the SectionName, EditContext and
        // IsSectionLoaded updates made during loading reach the UI.
        await ViewModel.InitAsync(ModalDialogReference, SectionId);
    }
}
