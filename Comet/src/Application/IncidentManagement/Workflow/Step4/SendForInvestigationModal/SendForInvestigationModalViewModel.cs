/*
 * View model for a modal that starts an investigation from a case. Init must run before either
 * create method, because it supplies the case id and the dialog reference they use. Each create
 * method opens an investigation modal with its own code. Only when that modal does not return
 * false does it reload the current case and close this dialog. The Investigate setting disables
 * the full button, and the minimum required action disables the lite button.
 */
using System;
using System.Threading.Tasks;
using Comet.Common.Settings;
using Comet.DialogSystem;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Options;
using Syncfusion.Blazor.Popups;

namespace Comet.Application.IncidentManagement.Workflow.Step4.SendForInvestigationModal;

public class SendForInvestigationModalViewModel : ViewModelBase
{
    private readonly ICometModalUiService cometModalUiService;
    private readonly ICaseStateUiService caseStateUiService;

    private ModalDialogReference modalDialogReference;
    
    private bool disableCometLiteButton;

    public bool DisableCometLiteButton
    {
        get => disableCometLiteButton;
        set => SetValue(ref disableCometLiteButton, value);
    }
    
    public bool DisableCometFullButton { get; }
    
    private Guid caseId;

    public SendForInvestigationModalViewModel(IOptionsMonitor<CometSettings> cometSettings,
        ICometModalUiService cometModalUiService,
        ICaseStateUiService caseStateUiService)
    {
        this.cometModalUiService = cometModalUiService;
        this.caseStateUiService = caseStateUiService;

        // CurrentValue is read only once, at construction, so a later settings change does not
        // reach this instance.
        DisableCometFullButton = !cometSettings.CurrentValue.Investigate;
    }

    public void Init(Guid caseId,string minimumRequiredAction, ModalDialogReference modalDialogReference)
    {
        this.caseId = caseId;
        this.modalDialogReference = modalDialogReference;
        // Only the exact value "CreateCometFull" disables the lite path; any other value,
        // including null, leaves it enabled.
        DisableCometLiteButton = minimumRequiredAction == "CreateCometFull";
    }
    
    // Create a comet lite investigation
    public async Task  CreateCometLiteInvestigation()
    {
        var showLiteInvestigationModalResult =
            await this.cometModalUiService.ShowInvestigationFromCaseModal("C60", this.caseId);
        
        // Only an explicit false returns early, which keeps this dialog open and skips the reload.
        if (showLiteInvestigationModalResult is false)
        {
            return;
        }
        
        // The case is reloaded before the dialog closes, so what shows next reflects the state
        // after the investigation modal.
        await this.caseStateUiService.LoadCurrentCase(this.caseId);
        
        modalDialogReference.Close();
    }
    
    // Create a Full Comet Investigation
    public async Task CreateCometFullInvestigation()
    {   
        // This follows the same flow as the lite method, and differs only in the code passed to
        // the investigation modal.
        var showFullInvestigationModalResult =
            await this.cometModalUiService.ShowInvestigationFromCaseModal("COM", this.caseId);
        
        if (showFullInvestigationModalResult is false)
        {
            return;
        }
        
        await this.caseStateUiService.LoadCurrentCase(this.caseId);
        
        modalDialogReference.Close();
    }
    
}
