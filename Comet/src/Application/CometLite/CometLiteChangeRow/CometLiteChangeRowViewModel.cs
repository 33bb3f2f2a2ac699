/*
 * Backs a change row. Init subscribes to the change UI service's change list and keeps the
 * investigation id. Removal and description edits are then sent to the service under that id. A
 * description edit also ends edit mode by setting IsEdit to false. The subscription is held until
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Services.Interface;
using Comet.Model.InvestigationChange;
using Comet.Model.Models.InvestigationChange;
using Comet.Shared.Abstractions;

namespace Comet.Application.CometLite.CometLiteChangeRow;

public class CometLiteChangeRowViewModel : ViewModelBase, IDisposable
{
    private readonly IInvestigationChangeUiService investigationChangeUiService;
    
    public List<InvestigationChangeModel> InvestigationChanges
    {
        get => investigationChanges;
        set => SetValue(ref investigationChanges, value);
    }
    
    public bool IsEdit
    {
        get => isEdit;
        set => SetValue(ref isEdit, value);
    }

    private CompositeDisposable subscriptionSink = new();
    
    /// <summary>
    /// HTML attributes giving a multiline text box five rows.
    /// </summary>
    public Dictionary<string, object> MultilineHtmlAttributes = new()
    {
        { "rows", "5" },
    };
    

    private List<InvestigationChangeModel> investigationChanges;
    /// <summary>
    /// Guid.Empty until Init runs, and the delete and update requests send whatever value is stored
    /// here.
    /// </summary>
    private Guid investigationId;
    private bool isEdit;

    public CometLiteChangeRowViewModel(IInvestigationChangeUiService investigationChangeUiService)
    {
        this.investigationChangeUiService = investigationChangeUiService;
    }

    public void Init(Guid investigationId)
    {   
        subscriptionSink.Add(investigationChangeUiService.InvestigationChanges.Subscribe(OnNextInvestigationChanges));
        this.investigationId = investigationId;
        
    }

    public void OnNextInvestigationChanges(List<InvestigationChangeModel> incomingInvestigationChanges)
    {
        InvestigationChanges = incomingInvestigationChanges;
    }
    
    public async Task RemoveChangeFromInvestigation(Guid changeId)
    {
        await investigationChangeUiService.DeleteInvestigationChangeAsync(changeId, investigationId);
    }

    /// <summary>
    /// IsEdit becomes false only after the update completes; if the update throws, edit mode is
    /// left unchanged.
    /// </summary>
    public async Task EditDescription(InvestigationChangeModel change)
    {
        var changeToEdit = ConvertChangeModelToUpdateDescriptionModel(change);
        await investigationChangeUiService.UpdateInvestigationChangeDescriptionAsync(changeToEdit);
        IsEdit = false;
    }

    /// <summary>
    /// Only the change id and its current Description are sent, together with the stored
    /// investigation id. Other fields of the change are not included.
    /// </summary>
    public InvestigationChangeDescriptionUpdateModel ConvertChangeModelToUpdateDescriptionModel(InvestigationChangeModel change)
    {
        return new InvestigationChangeDescriptionUpdateModel()
        {
            InvestigationId = investigationId,
            InvestigationChangeId = change.InvestigationChangeId,
            Description = change.Description
        };

    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }
}
