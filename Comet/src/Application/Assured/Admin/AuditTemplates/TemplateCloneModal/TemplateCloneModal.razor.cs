/*
 * Code-behind for the clone modal. It receives the dialog reference and the source template id as
 * parameters and passes both to the injected view model on initialization, before Save can use
 * them.
 */
using Comet.DialogSystem;
using Comet.Shared;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Assured.Admin.AuditTemplates.TemplateCloneModal;

[Layout(typeof(MainLayout))]
public partial class TemplateCloneModal
{
    [Parameter]
    public ModalDialogReference ModalDialogReference { get; set; }

    [Parameter]
    public Guid AuditTemplateId { get; set; }

    [Inject]
    private TemplateCloneModalViewModel ViewModel { get; set; }
    
    protected override void OnInitialized() {
        ViewModel.Init(ModalDialogReference, AuditTemplateId);
    }
}
