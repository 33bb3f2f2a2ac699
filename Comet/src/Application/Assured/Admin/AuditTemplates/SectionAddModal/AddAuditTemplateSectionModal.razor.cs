/*
 * Code-behind for the modal that adds a section to an audit template. It re-renders whenever the
 * view model raises PropertyChanged, then hands the view model the dialog reference and the owning
 * template id.
 */
using Comet.Application.Assured.Admin.AuditTemplates.SectionAddModal;
using Comet.Application.Assured.Services.Interfaces;
using Comet.DialogSystem;
using Comet.Shared;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;
using System;

namespace Comet.Application.Assured.Admin.AuditTemplates.SectionAddModal;

[Layout(typeof(MainLayout))]
public partial class AddAuditTemplateSectionModal
{
    [Inject] AddAuditTemplateSectionModalViewModel ViewModel { get; set; }
    [Parameter] public ModalDialogReference ModalDialogReference { get; set; }

    [Parameter] public Guid AuditTemplateId { get; set; }

    protected override void OnInitialized()
    {
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };

        // The handler is attached first, so property changes raised inside Init already trigger a
        // re-render.
        ViewModel.Init(ModalDialogReference, AuditTemplateId);
    }
}
