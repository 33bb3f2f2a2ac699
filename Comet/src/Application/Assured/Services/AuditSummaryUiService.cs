/*
 * Handles the audit summary actions in the UI. Save, close and reopen each change the audit model
 * in place, send it to the audit state service, and then show a toast. Score lookups and
 * single-field updates go straight to the REST services and return their results unchanged.
 * SaveAndValidateAsync always saves before it checks for completeness.
 */
using Comet.Application.Assured.Services.Interfaces;
using Comet.Common.Enums;
using Comet.Model.Audit;
using Comet.Model.ScoringSet;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.Assured.Services;

public class AuditSummaryUiService : IAuditSummaryUiService, IUiService
{
    private readonly IAuditStateUiService auditStateUiService;
    private readonly IAssuredModalUiService assuredModalUiService;
    private readonly IScoreRestService scoreRestService;
    private readonly IAuditRestService auditRestService;
    private readonly IToastUiService toastUiService;

    public AuditSummaryUiService(IAuditStateUiService auditStateUiService, IAssuredModalUiService assuredModalUiService,
        IScoreRestService scoreRestService, IAuditRestService auditRestService,IToastUiService toastUiService)
    {
        this.auditStateUiService = auditStateUiService;
        this.assuredModalUiService = assuredModalUiService;
        this.scoreRestService = scoreRestService;
        this.auditRestService = auditRestService;
        this.toastUiService = toastUiService;
    }

    public async Task<List<ScoreModel>> GetCurrentScoresForAudit(Guid auditScoringSetId)
    {
        return await scoreRestService.GetAllByScoringSetIdAsync(auditScoringSetId);
    }

    /// <summary>
    /// Always shows the success toast once the update call returns, without reading any result from
    /// it.
    /// </summary>
    public async Task SaveAuditAsync(AuditModel audit)
    {
        await auditStateUiService.UpdateAuditAsync(audit);
        
        toastUiService.ShowToast("Audit saved", "Your audit has been successfully saved");

    }

    /// <summary>
    /// Returns true only when AllAnswered is set. Otherwise it shows the information modal and
    /// returns false, so callers can use the result to decide whether closing may go ahead.
    /// </summary>
    public async Task<bool> SaveAndValidateAsync(AuditModel audit)
    {
        // Saving comes first, so partial answers are stored even when the check fails.
        await SaveAuditAsync(audit);

        if (audit.AllAnswered) return true;

        await ShowSnaggingList();

        return false;
    }

    public async Task UpdateAndCloseAudit(AuditModel audit)
    {
        // Status and EndDate are set on the caller's own instance, so the caller sees the closed
        // state before the update call finishes.
        audit.Status = AuditStatusEnum.Status.Closed;
        audit.EndDate = DateTime.Now;

        await auditStateUiService.UpdateAuditAsync(audit);
        
        toastUiService.ShowToast("Audit Closed", "Your audit has been successfully closed");
    }
    
    public async Task ReOpenAudit(AuditModel audit)
    {
        audit.Status = AuditStatusEnum.Status.InProgress;
        // Clearing EndDate undoes what UpdateAndCloseAudit set, so a reopened audit has no end
        // date.
        audit.EndDate = null;

        await auditStateUiService.UpdateAuditAsync(audit);
        
        toastUiService.ShowToast("Audit re-opened", "Your audit has been successfully re-opened");
    }
    
    /// <summary>
    /// Shows no toast; the caller must act on the returned flag.
    /// </summary>
    public async Task<bool> UpdateAuditByFieldAsync(Guid auditId, Comet.Model.Models.AutoSaveTextField.AutoSaveFieldModel model)
    {
        var response = await auditRestService.UpdateAuditByFieldAsync(auditId, model);

        return response;
    }

    /// <summary>
    /// Called only from SaveAndValidateAsync, when some questions are unanswered.
    /// </summary>
    private async Task ShowSnaggingList()
    {
        await assuredModalUiService.ShowInformationModal("An audit cannot be closed until all questions have been answered");
    }
}
