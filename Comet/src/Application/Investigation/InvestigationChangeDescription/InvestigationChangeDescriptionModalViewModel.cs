/*
 * Holds the state for editing an investigation change's description. Init stores the investigation
 * and change ids and the dialog reference, and the bound Description property carries the text.
 * Save sends all three to the change service and closes the dialog.
 */
using System.ComponentModel.DataAnnotations;
using System.Reactive.Disposables;
using Comet.DialogSystem;
using Comet.Model.Models.InvestigationChange;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.Investigation.InvestigationChangeDescription;

public class InvestigationChangeDescriptionModalViewModel : ViewModelBase, IDisposable
{
    private readonly IInvestigationChangeUiService investigationChangeUiService;

    private readonly CompositeDisposable subscriptionSink = new();
    private string description;
    private Guid investigationChangeId;
    private Guid investigationId;
    private ModalDialogReference modalDialogReference;

    public InvestigationChangeDescriptionModalViewModel(IInvestigationChangeUiService investigationChangeUiService)
    {
        this.investigationChangeUiService = investigationChangeUiService;
    }

    /// <summary>
    /// Required is enforced only by data-annotation validation; Save itself sends whatever
    /// Description holds, including null.
    /// </summary>
    [Required]
    public string Description
    {
        get => description;
        set => SetValue(ref description, value);
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    /// <summary>
    /// Must run before Save, which uses the stored ids and the dialog reference.
    /// </summary>
    public void Init(Guid investigationId, Guid investigationChangeId, ModalDialogReference modalInstance)
    {
        this.investigationId = investigationId;
        this.investigationChangeId = investigationChangeId;
        modalDialogReference = modalInstance;
    }

    public async Task Save()
    {
        var updateModel = new InvestigationChangeDescriptionUpdateModel
        {
            Description = Description,
            InvestigationId = investigationId,
            InvestigationChangeId = investigationChangeId
        };

        var result = await investigationChangeUiService.UpdateInvestigationChangeDescriptionAsync(updateModel);

        // The dialog always closes with Ok, and its value is true only when the service returned a
        // non-null result.
        modalDialogReference.Close(ModalDialogResult.Ok(result != null));
    }
}
