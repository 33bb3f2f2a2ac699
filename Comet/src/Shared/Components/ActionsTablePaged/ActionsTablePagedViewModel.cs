/*
 * Supplies data and row selection for a paged actions table. Every fetch goes to the case-action
 * REST service or the investigation-action REST service, chosen by a single hasCases flag. The
 * flag is set through SetParameters or the HasCases property, so call one of these before
 * GetFields or GetPagedResult; until then the investigation service is used. SelectAction opens a
 * modal for the clicked row and reports whether it changed anything.
 */
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Comet.Common.Constants;
using Comet.Model.Action;
using Comet.Model.Models.Paging;
using Comet.Blazor.Common;
using Comet.Services.Interface;
using Comet.RestServices.Interfaces;
using Comet.Services.Interfaces;
using Microsoft.AspNetCore.Components;
using Comet.Shared.Abstractions;

namespace Comet.Shared.Components.ActionsTablePaged;

public class ActionsTablePagedViewModel : ViewModelBase
{
    private readonly ICometModalUiService _cometModalUiService;
    private readonly IInvestigationActionRestService _investigationActionRestService;
    private readonly ICaseActionRestService _caseActionRestService;
    private bool hasCases;
    
    public ActionsTablePagedViewModel(
        ICometModalUiService cometModalUiService, 
        IInvestigationActionRestService investigationActionRestService,
        ICaseActionRestService caseActionRestService
        )
    {
        _cometModalUiService = cometModalUiService;
        _investigationActionRestService = investigationActionRestService;
        _caseActionRestService = caseActionRestService;
    }

    public bool HasCases
    {
        get => hasCases;
        set => SetValue(ref hasCases, value);
    }

    /// <summary>
    /// A row with status "CMP" opens read-only and always yields false. Any other row returns
    /// whatever ShowActionModal reports.
    /// </summary>
    public async Task<bool> SelectAction(ActionTableRowModel action)
    {
        if (action.Status == "CMP")
        {
            await _cometModalUiService.ShowActionReadOnlyModal(action.ActionEntityId);

            return false;
        }

        return await _cometModalUiService.ShowActionModal(action.ActionEntityId);
    }

    /// <summary>
    /// Writes the field directly and skips SetValue, so the notification that the HasCases setter
    /// goes through is not triggered.
    /// </summary>
    public void SetParameters(bool hasCases)
    {
        this.hasCases = hasCases;
    }

    public Task<List<ActionTableRowModel>> GetFields(FieldRequestModel request)
    {
        if (hasCases)
        {
            return _caseActionRestService.GetFilteredCaseActionsDashboardAsync(request);
        }
        
        return _investigationActionRestService.GetFilteredActionsForDashboardAsync(request);
    }

    /// <summary>
    /// Uses the same branch as GetFields, but awaits the paged call instead of returning its task.
    /// </summary>
    public async Task<PagedModel<ActionTableRowModel>> GetPagedResult(PagedRequestModel request)
    {
        if (hasCases)
        {
            return await _caseActionRestService.GetPagedCaseActionsForDashboardAsync(request);
        }

        return await _investigationActionRestService.GetForDashboardPagedAsync(request);
    }
}
